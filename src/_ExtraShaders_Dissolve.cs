using UnityEngine;


[System.Serializable]
public class _ExtraShaders_Dissolve : MonoBehaviour {

	public float m_fDestruktionSpeed;
	public Material m_Mat;
	public float m_fTime;

	public _ExtraShaders_Dissolve()
	{
		m_fDestruktionSpeed = 0.3f;
	}

	public virtual void Start () {

		// This takes an instance copy of the material, so the dissolve affects only this renderer.
		m_Mat = renderer.material;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		// _SliceAmount grows without limit, e.g. at 0.3 per second it reaches 1 after about 3.3
		// seconds.
		m_fTime += Time.deltaTime * m_fDestruktionSpeed;
		m_Mat.SetFloat("_SliceAmount", m_fTime);
	}

	public virtual void Reset()
	{
		m_fTime = 0;
		// The editor calls Reset when the component is added, before Start has taken the material.
		if (m_Mat)
			m_Mat.SetFloat("_SliceAmount", m_fTime);
	}

	public virtual void Main() { }
}
