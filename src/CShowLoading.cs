using UnityEngine;

public class CShowLoading : MonoBehaviour {

	
	//photo paramets
	public int rowNum;
	public int lineNum;
	
	//icon paramets
	public float iconwidth;   
	public float iconheight;  
	
	//texture paramtes
	public float texWidth; 
	public float texHeight;  
	
	//cac paramtes
	private float uWidth; 
	private float vHeight;  

	public int tileNum = 6;

	[HideInInspector]
	public int achievementIndex = 1;
	
	
	// Use this for initialization
	void  Start ()  
	{
		
		// UV fractions of one icon; a 128 icon on a 512 sheet gives 0.25.
		uWidth= iconwidth/texWidth;
        vHeight = iconheight/texHeight;
		// One frame per second, first at once.
		InvokeRepeating("AnimationTexture",0f, 1f);
		
	}
	
	// AnimationTexture
	void AnimationTexture()
	{
		// Wraps after tileNum so frames cycle 1..tileNum.
		if( achievementIndex > tileNum)
		{
			achievementIndex = 1;
		}
		
		// Integer division: with rowNum 3, indices 1-3 give row 0, 4-6 row 1. Zero rowNum
		// throws DivideByZeroException.
		int row = (achievementIndex - 1) / rowNum;
		float vindex = 1.0f - (row + 1) * vHeight;
		float uindex = ((achievementIndex - 1) % rowNum) * uWidth;
		
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex",new Vector2(uindex,vindex));
		GetComponent<Renderer>().material.SetTextureScale("_MainTex",new Vector2(uWidth,vHeight));
		
		achievementIndex ++;
	}
	
}
