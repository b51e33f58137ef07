/*
 * Background layer that plays its Animation and fades its material alpha to zero. _isAreaAnimation
 * stays true until BackColorDefault restores opaque white, and AreaManager polls that flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TutorialMaingame{

public class Area : MonoBehaviour {
	Animation _anim;
	public bool setMove;
	public bool _isAreaAnimation {get;set;}

    void Awake()
    {
		setMove =false;
    }

    void Start()
    {
		_anim = GetComponent<Animation>();
    }

	public void moveBackground(){
		_isAreaAnimation = true;
		_anim.Play();
		StartCoroutine(Fade(0.01f, 0.015f, 0.01f));
	}

	IEnumerator Fade(float delayTime, float waitTime, float reduceAlfa) 
	{	
		yield return new WaitForSeconds( delayTime );
		Color col = gameObject.renderer.material.color;
		
		float alfa = 1f;
		// With step 0.01, alpha goes from 1 to below 0 in about 100 steps, each waiting at least
		// 0.015 s.
		while( alfa >= 0f ) 
		{		
			col.a = alfa;
			gameObject.renderer.material.color = col;
			
			yield return new WaitForSeconds( waitTime );		
			alfa -= reduceAlfa;		
		}
		// Sets alpha exactly to zero, since the loop stops one step short of a negative value.
		col.a = 0f;
		gameObject.renderer.material.color = col;
		
	}
	
	public void BackColorDefault()
	{
		gameObject.renderer.material.color = new Color( 1, 1, 1, 1 );
		_isAreaAnimation = false;
	}
	}
}
