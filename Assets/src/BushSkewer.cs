/*
 * Sways a sprite by animating its material's _HorizontalSkew value. When controlByAnimator is set,
 * Update writes maxHorizontalSkew every frame. Otherwise it eases toward a random target and
 * reverses direction after each one-to-two-second swing.
 */
using UnityEngine;

public class BushSkewer : MonoBehaviour {

	public bool useSharedMaterial;
	public float maxHorizontalSkew = 0.5f;
	public float timeScale = 1;
	public float power = 0.001f; 
	public bool controlByAnimator;
	
	private float orgSkew;
	private float targetSkew;
	private bool increasing;
	private float targetTime;
	private float totalElapsedTime;
	
	public SpriteRenderer m_renderer;
	private Material targetMaterial;

	

	void Start () {
		m_renderer = GetComponent<SpriteRenderer>();
		// sharedMaterial changes every renderer using that material; material gives this renderer
		// its own copy.
		if (useSharedMaterial) {
			targetMaterial = m_renderer.sharedMaterial;
		} else {
			targetMaterial = m_renderer.material;
		}
		targetMaterial.SetFloat("_HorizontalSkew", 0);
		orgSkew = targetMaterial.GetFloat("_HorizontalSkew");
		targetMaterial.SetFloat("_power", power);
		
		if (controlByAnimator) {
			if (GetComponent<Animator>() == null) {
			}
		} else {
			totalElapsedTime = 0;
			targetTime = Random.Range(1f, 2f);
			increasing = (Random.Range(0, 2) == 0) ? true : false;
			if (increasing) {
				targetSkew = Random.Range(0, maxHorizontalSkew);
			} else {
				targetSkew = -Random.Range(0, maxHorizontalSkew);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (controlByAnimator) {
			targetMaterial.SetFloat("_HorizontalSkew", maxHorizontalSkew);
		} else {
			totalElapsedTime += (Time.deltaTime * timeScale);
			
			// Lerp clamps t to 0..1. With orgSkew 0, targetSkew 0.3 and targetTime 1.5, an elapsed
			// time of 0.75 gives 0.15; at the end currentSkew equals targetSkew and becomes the
			// next start.
			float currentSkew = Mathf.Lerp(orgSkew, targetSkew, totalElapsedTime / targetTime);
			
			if (totalElapsedTime >= targetTime)
			{
				totalElapsedTime = 0f;
				targetTime = Random.Range(1f, 2f);
				increasing = !increasing;
				orgSkew = currentSkew;
				if (increasing) {
					// The flipped direction puts each new target on the far side of the current
					// skew, within plus or minus maxHorizontalSkew.
					targetSkew = Random.Range(orgSkew, maxHorizontalSkew);
				} else {
					targetSkew = Random.Range(-maxHorizontalSkew, orgSkew);
				}
			}
			
			targetMaterial.SetFloat("_HorizontalSkew", currentSkew);
		}
	}
}
