/*
 * Wraps a dialog box whose title and body text live on NGUI UILabel components of assigned child
 * objects, and whose buttons are either a Yes/No pair or a single OK. On Awake it copies any
 * non-empty inspector defaults into the labels, then activates the button layout chosen by
 * defaultShowType. Callers can later change Title or Text, or switch layouts with ShowOk or
 * ShowYesNo.
 */
using UnityEngine;

public class Dialog : MonoBehaviour {

  //=============================================
  // SerializeField
  //=============================================

  // デフォルトで表示するボタンの種類
  [SerializeField]
  private showType defaultShowType;
  [SerializeField]
  private GameObject ObjText;
  [SerializeField]
  private GameObject ObjTitle;
  [SerializeField]
  private GameObject ObjButtonYes;
  [SerializeField]
  private GameObject ObjButtonNo;
  [SerializeField]
  private GameObject ObjButtonOk;  
  // Titleの最初に入れる文字列 
  [SerializeField]
  private string DefaultTitle = string.Empty;
  // Textの最初に入れる文字列 
  [SerializeField]
  private string DefaultText = string.Empty;

  //=============================================
  // Private Declaration
  //=============================================

  /// <summary>
  /// Enum for button show type
  /// </summary>
  private enum showType
  {
      YES_NO,
      OK,
  }

  /// <summary>
  /// Awake
  /// </summary>
  /// <returns>void</returns>
  private void Awake()
  {
    // An empty default leaves whatever text the label already has in the prefab, since only a
    // length above zero triggers the assignment.
    if (this.DefaultTitle.Length > 0) {
      Title = this.DefaultTitle;
    }
    if (this.DefaultText.Length > 0) {
      Text = this.DefaultText;
    }

    // The default branch is only reached for a value outside the enum, and then button visibility
    // is left as authored in the scene.
    switch (defaultShowType) {
      case Dialog.showType.YES_NO:
        ShowYesNo();
        break;
      case Dialog.showType.OK:
        ShowOk();
        break;
      default:
        break;
    }

  }

  /// <summary>
  /// Title
  /// </summary>
  /// <returns>string</returns>
  public string Title {
    // Each access looks up the UILabel on ObjTitle again, so ObjTitle must carry that component.
    get {
      return ObjTitle.GetComponent<UILabel>().text;
    }
    set {
      ObjTitle.GetComponent<UILabel>().text = value;
    }
  }
  
  /// <summary>
  /// Text
  /// </summary>
  /// <returns>string</returns>
  public string Text {
    get {
      return ObjText.GetComponent<UILabel>().text;
    }
    set {
      ObjText.GetComponent<UILabel>().text = value;
    }
  }
  
  /// <summary>
  /// 「OK」のボタンを表示
  /// </summary>
  /// <returns>void</returns>
  public void ShowOk() {
    // Yes and No are hidden together here so they can never show alongside OK; ShowYesNo does the
    // reverse.
    ObjButtonYes.SetActive(false);
    ObjButtonNo.SetActive(false);
    ObjButtonOk.SetActive(true);          
  }
  
  /// <summary>
  /// 「はい・いいえ」のボタンを表示
  /// </summary>
  /// <returns>void</returns>
  public void ShowYesNo() {
    ObjButtonYes.SetActive(true);
    ObjButtonNo.SetActive(true);
    ObjButtonOk.SetActive(false);    
  }
  
}
