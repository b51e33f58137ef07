/*
 * Shows the active team's units one at a time on a textured quad, with element-colored particles
 * and an info frame. Start waits for unit data, counts the filled slots 0 to 4 and shows the first
 * one. ChangeUnitInternal picks the next filled slot and loads its texture. UpdateTexture then
 * hides the current unit, swaps the texture, size and element after a second, and shows the new
 * unit. When the team has more than one unit, it schedules the next change in 10 seconds.
 * exclusiveFlg blocks repeated ChangeUnit calls until UpdateTexture finishes.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeUnitView : MonoBehaviour {
	
	private MeshRenderer mr;
	
	private bool exclusiveFlg;
	
	private int teamUnitCount;
	private UnitDataManager.Team teamInfo;
	private int pos;
	
	[SerializeField]protected GameObject trails;
	[SerializeField]protected GameObject[] magicCircleTrails; 
	[SerializeField]protected GameObject magicCircle;
	[SerializeField]protected UnitInfoFrame unitInfoFrame;
	
	[SerializeField]protected Color[] particleColor;
	
	[SerializeField]protected ParticleSystem fieldParticle;
	[SerializeField]protected ParticleSystem magicCircleParticle;
	
	[SerializeField]protected ParticleSystem[] summonLines;
	[SerializeField]protected ParticleSystem[] lightEffects;
	
	/// <summary>
	/// Zero-based element index (element_id 1 gives 0) into particleColor and magicCircleTrails, so
	/// both arrays need one entry per element.
	/// </summary>
	private int unitElement;
	
	private void showTrailAnimation()
	{
		// Every trail is hidden and reset first, so only the current element's trail, turned on
		// below, stays visible.
		foreach(var go in magicCircleTrails)
		{
			go.SetActive(false);
			TweenPosition tp = go.GetComponent<TweenPosition>();
			TweenScale    ts = go.GetComponent<TweenScale>();
			tp.ResetToBeginning();
			tp.PlayForward();
			ts.ResetToBeginning();
			ts.PlayForward();
		}
		
		this.fieldParticle.startColor = particleColor[this.unitElement];
		this.magicCircleParticle.startColor = particleColor[this.unitElement];
		
		StartCoroutine(particleEmition());
		
		// 該当のエレメントの軌道を表示
		var activeGo = magicCircleTrails[this.unitElement];
		TweenPosition activeTP = activeGo.GetComponent<TweenPosition>();
		TweenScale    activeTS = activeGo.GetComponent<TweenScale>();
		activeGo.SetActive(true);
		activeTP.ResetToBeginning();
		activeTP.PlayForward();
		activeTS.ResetToBeginning();
		activeTS.PlayForward();
	}
	
	/// <summary>
	/// Summon lines emit at 25 per second for 0.2 seconds, then the field particles start. 0.8
	/// seconds later the three light effects burst 17, 5 and 5 particles.
	/// </summary>
	private IEnumerator particleEmition()
	{
		foreach(var set in this.summonLines)
		{
			set.emissionRate = 25f;
		}
		yield return new WaitForSeconds(0.2f);
		
		this.fieldParticle.emissionRate = 5f;
		
		foreach(var set in this.summonLines)
		{
			set.emissionRate = 0f;
		}
		
		yield return new WaitForSeconds(0.8f);
		
		lightEffects[0].Emit(17);
		lightEffects[1].Emit(5);
		lightEffects[2].Emit(5);
	}
	
	private void Show()
	{
		mr.enabled = true;
		
		trails.SetActive(false);
		
		this.showTrailAnimation();
		
		GetComponent<Animator>().SetTrigger("Show");
		
		if(unitInfoFrame != null)
		{
			unitInfoFrame.Show();
		}
	}
	private void Hide()
	{
		// Skipped while the renderer is off, as it is before the first Show.
		if(mr.enabled == false) return;
		
		trails.SetActive(false);
		
		GetComponent<Animator>().SetTrigger("Hide");
		if(unitInfoFrame != null)
		{
			unitInfoFrame.Hide();
		}
	}
	void Awake () {
		mr = this.GetComponent<MeshRenderer>();
		trails.SetActive(false);
		foreach(var ps in this.summonLines)
		{
			ps.emissionRate = 0f;
		}
	}
	
	private void waitForReadyUnitdata() {
		
		this.teamInfo = SingletonMonoBehaviour<UnitDataManager>.Instance.GetActiveTeam();
		for ( var i = 0; i < 5; i++ ) {
			Dictionary<string,object> unit = this.teamInfo.GetUnit(i);
			if (unit == null) 
				continue ;
			this.teamUnitCount++;
		}
		ChangeUnitInternal();
	}
	
	public void ChangeUnit()
	{
		if(exclusiveFlg) return;
		exclusiveFlg = true;
		// Manual changes apply only while a unit is visible and there is another unit to switch
		// to.
		if(mr.enabled && teamUnitCount > 1)
		{
			ChangeUnitInternal();
		}
	}
	
	private IEnumerator UpdateTexture(Texture2D tex, Dictionary<string, object> unit)
	{
		Hide();
		
		yield return new WaitForSeconds(1f);
		
		if(unitInfoFrame != null)
		{
			unitInfoFrame.UnitData = unit;
		}
		
		this.unitElement = System.Convert.ToInt32(unit["element_id"]) - 1;
		
		this.GetComponent<MeshRenderer>().material.mainTexture = tex;
		
		// Size follows the texture at 400 pixels per unit: 800 by 1200 gives a scale of 2 by 3,
		// and the object is raised by half its height, 1.5.
		this.transform.localScale = new Vector3(tex.width/400f, tex.height/400f, 1f);
		this.transform.localPosition = new Vector3(0f, tex.height/400f/2f, 0f);

		Show();
		
		if(teamUnitCount > 1)
		{
			// Cancelling first keeps a manual change from leaving two pending timers.
			base.CancelInvoke("ChangeUnitInternal");
			Invoke("ChangeUnitInternal",10f);
		}
		
		yield return new WaitForSeconds(1f);
		exclusiveFlg = false;
		yield break;
	}
	void ChangeUnitInternal()
	{
		Dictionary<string,object> unit = null ;
		do {
			// The slot search wraps through 0 to 4: reading slot 4 leaves pos at 0, and empty
			// slots are passed over.
			unit = this.teamInfo.GetUnit(this.pos++); 
			this.pos = this.pos % 5 ;
		} while( unit == null ) ;

		int mUnitId = System.Convert.ToInt32( unit["m_unit_id"] ) ;

		StartCoroutine( ResourceManager.GetUnitTexture(mUnitId , delegate(Texture2D tex) {
			StartCoroutine(this.UpdateTexture(tex,unit));
		}));
	}
	
	void Start () {
		StartCoroutine( SingletonMonoBehaviour<UnitDataManager>.Instance.WaitForReady(this.waitForReadyUnitdata) );
	}
}
