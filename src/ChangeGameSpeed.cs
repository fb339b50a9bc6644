/*
 * Cycles the game speed through 1, 1.5 and 2 on each call and shows the current step with two
 * indicator images.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeGameSpeed : MonoBehaviour {
	public Image img1;
	public Image img2;
	public Sprite spr1;
	public Sprite spr2;
	float gameSpeed;
	void Start () {
		gameSpeed=1;
	}
	public void ChangeSpeed () {
		gameSpeed+=.5f;
		if(gameSpeed>2)
			gameSpeed=1;
		
		Time.timeScale =gameSpeed;
		// Scaling the physics step with timeScale keeps the number of physics steps per real
		// second constant.
		Time.fixedDeltaTime= 0.02f*Time.timeScale;
		// These exact float comparisons hold because steps of 0.5 are exactly representable.
		if(gameSpeed==1){
			img1.sprite=spr1;
			img2.sprite=spr1;
		} else if(gameSpeed==1.5f){
			img1.sprite=spr2;
			img2.sprite=spr1;
		} else if(gameSpeed==2){
			img1.sprite=spr2;
			img2.sprite=spr2;			
		}
	}
}
