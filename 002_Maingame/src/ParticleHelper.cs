/*
 * Shows a touch effect. On each left mouse press it moves this object to the press point as
 * converted by MainCamera, then bursts the particle system. Awake gives this renderer and its
 * direct children's renderers the same render queue, _RenderQueue (4000 by default), so all of
 * them draw in that queue slot.
 */
using UnityEngine;

public class ParticleHelper : MonoBehaviour {

    private Camera _camera;
    private ParticleSystem ps;

    /// <summary>
    /// パーティクルのレンダーキュー
    /// </summary>
    public int _RenderQueue = 4000;

	public int firstTouchParticleCount = 100;

    void Awake()
    {
        this.renderer.material.renderQueue = _RenderQueue;
        ps = GetComponent<ParticleSystem>();
        Transform transform = this.transform;
        // Only direct children are updated; grandchildren keep their own material queue.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.renderer.material.renderQueue = _RenderQueue;
        }
    }

    void Start()
    {
        _camera = GameObject.Find( "MainCamera" ).GetComponent<Camera>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if ((_camera != null))
            {
                // The world point from ScreenToWorldPoint is written to localPosition.
                this.gameObject.transform.localPosition = _camera.ScreenToWorldPoint(Input.mousePosition);
            }
            if (ps != null)
            {
                //ここで1回分計算しておけば、最初のタップでエフェクト再生が安定する。
                ps.Simulate(0.005f);
				// firstTouchParticleCount particles are emitted in one burst before Play starts
				// normal emission.
				ps.Emit(firstTouchParticleCount);
                ps.Play();
            }
        }
    }
}
