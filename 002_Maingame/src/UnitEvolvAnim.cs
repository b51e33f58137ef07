/*
 * Plays the evolution cutscene from the message pushed by EvolvMaterialFrame.Evolve. Awake caches
 * the before unit, sets up one thumbnail and particle per material slot, and loads the evolved
 * unit's texture. The Animator starts only once both the texture load and
 * OnUnitGraphicsDownloadFinished have arrived; isReady records whichever came first. The rarity
 * text then appears eight seconds later. Update lets a touch or the end of the effects trigger
 * CallNextScene once, which mutes sounds, forces the end state if needed, and moves to the unit
 * detail scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UnitEvolvAnim : MonoBehaviour
{
	public UnitInfoFrame unitInfoFrame;
	public GameObject[] textList;
	public MeshRenderer EvolvedUnit;
	public LayeredThumbnail[] layeredThumbnail;
	public ParticleSystem[] materialParticle;
	public Color[] elementColor;

	public UIPlaySound gacha03;
	public UIPlaySound recover;
	public UIPlaySound gacha01;
	public UIPlaySound shinka01;
	public UIPlaySound shinka03;
	public UIPlaySound shinka04;
	public UIPlaySound shinka05;

	/// <summary>
	/// isEffectEnd marks that the rarity text is shown; isTriggered makes the scene change happen
	/// once.
	/// </summary>
	private bool isEffectEnd = false;
	private int nextRarity = 1;
	private bool isReady = false;
	private Dictionary<string, object> afterUnit = null;

	private bool isTriggered = false;

	// ユニットの描画準備が整っているか
	private void OnUnitGraphicsDownloadFinished(Dictionary<string, object> unit)
	{
		// The callback acts only before the Animator is enabled, so later calls do nothing.
		if ( !GetComponent<Animator>().enabled ) {
			// The after unit from the message wins; the callback argument is used only when the
			// message gave none.
			this.afterUnit = this.afterUnit == null ? unit : this.afterUnit;
			this.nextRarity = Convert.ToInt32( this.afterUnit[ "rarity" ] );
			StartCoroutine(PlaySE1());
			// The second of the two readiness events starts the animation two seconds later.
			if ( this.isReady ) {
				StartCoroutine( this.delayedStartAnimation( 2f ) );
			}
			this.isReady = true;
		}
	}

	private IEnumerator PlaySE1()
	{
		gacha03.Play();
		yield return new WaitForSeconds(0.5f);
		gacha03.Play();
		yield return new WaitForSeconds(0.5f);
		gacha03.Play();
		yield return new WaitForSeconds(0.5f);
		gacha03.Play();
		yield return new WaitForSeconds(0.5f);
		shinka05.Play();
		gacha01.Play();
		shinka04.Play();
		yield return new WaitForSeconds(0.5f);
		shinka05.Play();
		yield return new WaitForSeconds(0.5f);
		shinka05.Play();
	}

	private IEnumerator PlaySE2()
	{
		// The recovery sounds fall about nine seconds after the start, that is, after the
		// two-second delay and during the eight-second effect wait.
		yield return new WaitForSeconds(9f);
		recover.Play();
		yield return new WaitForSeconds(0.1f);
		recover.Play();
		yield return new WaitForSeconds(0.1f);
		recover.Play();
		yield return new WaitForSeconds(0.1f);
		recover.Play();
	}

	private IEnumerator delayedStartAnimation( float waittime )
	{
		StartCoroutine(PlaySE2());
		yield return new WaitForSeconds( waittime );

		GetComponent<Animator>().enabled = true;
		this.unitInfoFrame.UnitData = this.afterUnit;
		// Rarity is captured here and passed as a parameter to the effect routine.
		StartCoroutine( this.delayedShowEffects( 8f, this.nextRarity ) );
	}

	private IEnumerator delayedShowEffects( float waittime, int rarity )
	{
		yield return new WaitForSeconds( waittime );

		// エフェクト表示
		if ( rarity >= 5 ) {
			this.textList[ 3 ].SetActive(true);
		}
		else if ( rarity == 4 ) {
			this.textList[ 2 ].SetActive(true);
		}
		else if ( rarity == 3 ) {
			this.textList[ 1 ].SetActive(true);
		}else{
			this.textList[ 0 ].SetActive(true);
		}
		this.unitInfoFrame.Show();
		this.isEffectEnd = true;
	}

    void Awake()
    {
        // The stored integer setting becomes the volume of every UIPlaySound on this object.
        float SEVol = PlayerPrefs.GetInt(Defs.PLAYER_PREFS_KEY.CONF_SYS_SE.ToString());

        UIPlaySound[] uiPlaySound = this.gameObject.GetComponents<UIPlaySound>();
        foreach (var play in uiPlaySound)
        {
            play.volume = SEVol;
        }

		// The fallback ID is used when there is no message.
		int mid = 4;

		var message = SingletonMonoBehaviour<MenuMain>.Instance.GetMessages() as Dictionary<string, object>;
		if ( message != null ) {
			var forCache = message[ "before" ] as Dictionary<string, object>;
			this.afterUnit = message[ "after" ] as Dictionary<string, object>;
			EvolvMaterial[] materialUnits = message["materials"] as EvolvMaterial[];

			Cache.getInstance().set( Defs.CACHE_KEY.GACHA_RESULT_UNIT, forCache );

			int i = 0;
			// Slots map by index onto layeredThumbnail and materialParticle, so both need at least
			// as many entries as materialUnits. A slot whose UnitID is not positive is hidden.
			foreach( EvolvMaterial unit in materialUnits ) {
				if ( unit.UnitID > 0 ) {
					this.layeredThumbnail[ i ].unitid = unit.UnitID;
					int element = Convert.ToInt32( unit.UnitData[ "element_id" ] );
					this.layeredThumbnail[ i ].element = element;
					// element_id starts at 1, so element 1 uses elementColor[0].
					this.materialParticle[ i ].startColor = this.elementColor[ element - 1 ];
					this.materialParticle[ i ].enableEmission = true;
				}
				else {
					this.layeredThumbnail[ i ].gameObject.SetActive( false );
				}
				i++;
			}
			mid = Convert.ToInt32( this.afterUnit[ "m_unit_id" ] );
		}

		StartCoroutine( ResourceManager.GetUnitTexture( mid, delegate( Texture2D tex ) {
			
			this.EvolvedUnit.material.mainTexture = tex;
			// The texture is sized at 400 pixels per unit and raised by half its height so its
			// bottom edge sits at the origin. Example: 800x1200 gives a scale of 2x3 and y 1.5.
			this.EvolvedUnit.gameObject.transform.localScale = new Vector3( tex.width / 400.0f, tex.height / 400.0f, 1.0f );
			this.EvolvedUnit.gameObject.transform.localPosition = new Vector3(0f,tex.height / 400.0f / 2.0f,0f);

			if ( this.isReady ) {
				StartCoroutine( this.delayedStartAnimation( 2f ) );
			}
			this.isReady = true; 
		}));
    }

	void Update()
	{
		// Any touch currently held counts, as well as a left-click pressed this frame.
		bool isTouch = ( Input.touchCount > 0 || Input.GetMouseButtonDown( 0 ) ) ? true : false;
		if ( !this.isTriggered && GetComponent<Animator>().enabled ) {
			if ( this.isEffectEnd || isTouch ) {
				this.isTriggered = true;
				StartCoroutine( "CallNextScene" );
			}
		}
	}

	private IEnumerator CallNextScene()
	{
		StopCoroutine( "delayedStartAnimation" );
		StopSounds();
		// When skipped early, particles stop, the rarity text shows at once and the Animator is
		// forced to its end state.
		if ( !this.isEffectEnd ) {
			foreach( ParticleSystem par in this.materialParticle ) {
				par.enableEmission = false;
			}
			print("nextRarity:" + nextRarity);
			StartCoroutine( this.delayedShowEffects( 0f, this.nextRarity ) );
			GetComponent<Animator>().SetBool("ForceEnd", true);
		}
		// Leaves 2.5 seconds to view the result before the scene is pushed with a Home, Unit,
		// SupporterDetail history.
		yield return new WaitForSeconds(2.5f);

		SingletonMonoBehaviour<MenuMain>.Instance.pushSceneWithHistory( new MenuMain.Scenes[] { MenuMain.Scenes.Home, MenuMain.Scenes.Unit, MenuMain.Scenes.SupporterDetail }, SingletonMonoBehaviour<UnitModelManager>.Instance.GetModelByData( this.afterUnit ) );
	}

	private void StopSounds()
	{
		// Sounds are muted by setting volume to zero, including those on each material thumbnail.
		gacha03.volume = 0f;
		recover.volume = 0f;
		gacha01.volume = 0f;
		shinka01.volume = 0f;
		shinka03.volume = 0f;
		shinka04.volume = 0f;
		shinka05.volume = 0f;
		foreach(var unit in layeredThumbnail) {
			UIPlaySound[] uiPlaySound = unit.gameObject.GetComponents<UIPlaySound>();
			foreach (var play in uiPlaySound)
			{
				play.volume = 0f;
			}
		}
	}
}
