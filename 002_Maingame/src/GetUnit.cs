/*
 * Shows one obtained unit as a covered frame chosen by rarity and later reveals it. InitSprite
 * must run after unit is set: with a "view_check" entry it shows the thumbnail at once, otherwise
 * it instantiates a frame prefab by rarity. OpenUnit plays a tween on that frame; when it
 * finishes, a first acquisition opens the unit detail scene, while a repeat acquisition replaces
 * the frame with a thumbnail through OpenNormal. _isOpen and _nowOpen report reveal progress to
 * callers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GetUnit : MonoBehaviour {
  
  public GameObject getBeforeObjGold;       // 金枠
  public GameObject getBeforeObjSilver;     // 黒枠
  public GameObject getBeforeObjBronze;     // 銀枠
  public GameObject getBeforeObjWhite;      // 白枠
  public GameObject ThumbnailUnit;
  
  private GameObject temp_getUnitObj;
  private GameObject temp_openUnitObj;
  
  public GetUnitBase _getUnitBaseCs;

  /// <summary>
  /// Read by key: "rarity" and "first_get" must convert to int, and the same dictionary is passed
  /// to ThumbnailButton and the detail scene.
  /// </summary>
  public Dictionary<string, object> unit { get; set;}
  public bool _isOpen { get; set;}  
  public bool _nowOpen { get; set;}  

  //"view_check"が含まれていたらサムネイルを、含まれていなければレアリティに応じた枠を表示する。
  public void InitSprite () {
    object view_check;

    // Only the presence of the key matters; its value is not used.
    if( unit.TryGetValue("view_check", out view_check ) ) {

        temp_getUnitObj = Instantiate(ThumbnailUnit, new Vector3(0,0,0), transform.rotation ) as GameObject;
        temp_getUnitObj.GetComponent<ThumbnailButton>().transform.parent = transform;
        temp_getUnitObj.GetComponent<ThumbnailButton>().transform.localScale = new Vector3( 1, 1, 1 );
        temp_getUnitObj.GetComponent<ThumbnailButton>().UnitData = unit;

      _isOpen = true;
  
    } else {

        int rarity = Convert.ToInt32(unit["rarity"]);

        Debug.Log("____________"+ rarity);

        switch(rarity){

          // Rarity 1 to 3 takes the bronze prefab, 4 the silver one and 5 to 8 the gold one.
          case 1:case 2:case 3:
            temp_getUnitObj = Instantiate(getBeforeObjBronze, this.transform.position, this.transform.rotation ) as GameObject;
            break;
          case 4:
            temp_getUnitObj = Instantiate(getBeforeObjSilver, this.transform.position, this.transform.rotation ) as GameObject;
            break;
          case 5:case 6:case 7:case 8:
            temp_getUnitObj = Instantiate(getBeforeObjGold, this.transform.position, this.transform.rotation ) as GameObject;
            break;

        }
  
  
        _getUnitBaseCs = temp_getUnitObj.GetComponent<GetUnitBase>();
        _getUnitBaseCs.transform.parent = transform;
        _getUnitBaseCs.transform.localScale = new Vector3( 1, 1, 1 );
        
    }

  }
  
  void Awake () {
    _isOpen = false;
    _nowOpen = false;
  }
	
  public void OpenUnit () {
    _nowOpen = true;
    int first_get = Convert.ToInt32(unit["first_get"]);

    // On first acquisition the scale tween's finish opens the detail scene, and a white frame is
    // placed on top; temp_getUnitObj then refers to the white frame, not the tweening one.
    if(first_get == 1 ){

        temp_getUnitObj.GetComponent<TweenScale>().enabled = true;
        
        //EventDelegate の 登録
        EventDelegate.Set (temp_getUnitObj.GetComponent<TweenScale>().onFinished, pushUnitDetail);

        temp_getUnitObj = Instantiate(getBeforeObjWhite, this.transform.position, this.transform.rotation ) as GameObject;
        _getUnitBaseCs = temp_getUnitObj.GetComponent<GetUnitBase>();
        _getUnitBaseCs.transform.parent = transform;
        _getUnitBaseCs.transform.localScale = new Vector3( 1, 1, 1 );         

    } else {
        
        // Repeat acquisitions slide the frame with its TweenPosition and show the thumbnail when
        // that finishes.
        temp_getUnitObj.GetComponent<TweenPosition>().enabled = true;
        
        //EventDelegate の 登録
        EventDelegate.Set (temp_getUnitObj.GetComponent<TweenPosition>().onFinished, OpenNormal);

    }

    // Set as soon as the tween starts, before its finish callback runs; _nowOpen stays true until
    // OpenNormal clears it.
    this._isOpen = true;

  }
  
  public void OpenNormal () {
    
    temp_openUnitObj = Instantiate(ThumbnailUnit, new Vector3(0,0,0), transform.rotation ) as GameObject;
    temp_openUnitObj.GetComponent<ThumbnailButton>().transform.parent = transform;
    temp_openUnitObj.GetComponent<ThumbnailButton>().transform.localScale = new Vector3( 1, 1, 1 );
	  temp_openUnitObj.GetComponent<ThumbnailButton>().transform.position = transform.position;
    temp_openUnitObj.GetComponent<ThumbnailButton>().UnitData = unit;
     
    // The frame is destroyed once the thumbnail has been created in its place.
    Destroy(temp_getUnitObj);

    _nowOpen = false;

  }

  public void pushUnitDetail () {
    MenuMain menu = SingletonMonoBehaviour<MenuMain>.Instance;
    // The detail scene receives the model built from this unit's data.
    menu.pushScene(MenuMain.Scenes.SupporterDetail, SingletonMonoBehaviour<UnitModelManager>.Instance.GetModelByData(unit));
  }

}
