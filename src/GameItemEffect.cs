/*
 * Animates a pickup in place by spinning it every frame, floating it with a tween, or both, as
 * chosen by the effect setting.
 */
using UnityEngine;

public class GameItemEffect : MonoBehaviour {
    //特效類型
    private enum Effect {
        Rotate,
        Float,
        RotateAndFloat
    }
	//自己的Transform
	private Transform myTransform;
	
	//特效種類
	[SerializeField]
	private Effect effect;

    //旋轉方向
	[SerializeField]
	private Vector3 rotation = Vector3.up;
	//旋轉速度
	[SerializeField]
	private float rotateSpeed = 1f;

	//最高上升高度
	[SerializeField]
	private float maxFloatHeight = 1f;
	//最低下降高度
	[SerializeField]
	private float minFloatHeight;
    //上升速度
	[SerializeField]
	private float floatSpeed = 1f;

	private float nowFloatHeight;
	private int floatState;

	[SerializeField]
	private TweenPosition tweenPosition;
	
    void Start()
    {
		myTransform = transform;
		nowFloatHeight = myTransform.localPosition.y;
		switch(effect){
			case Effect.Rotate:
				break;
			case Effect.Float:
				Float();
				break;
			case Effect.RotateAndFloat:
				Float();
				break;
		}
	}

    void Update()
    {
		switch(effect){
			case Effect.Rotate:
				Rotate();
				break;
			case Effect.Float:
				break;
			case Effect.RotateAndFloat:
				Rotate();
				break;
		}
    }

	void Rotate()
	{
		// Scaling by frame time makes rotation a rate: with rotateSpeed 1 and the default up axis,
		// it turns one degree per second.
		myTransform.Rotate(rotation * Time.deltaTime * rotateSpeed);
	}
	public void Float()
	{
		// Each call plays one leg of the float, 0 to 0.3 up or back down, and flips floatState so
		// the next call plays the other leg.
		if(floatState == 0){
			FloatUp();
		}
		else{
			FloatDown();
		}
	}
	
	private void FloatUp()
	{
		floatState = 1;
		tweenPosition.from = new Vector3(0f , 0f , 0f);
		tweenPosition.to = new Vector3(0f , 0.3f , 0f);
		tweenPosition.ResetToBeginning();
		tweenPosition.Play();
	}
	private void FloatDown()
	{
		floatState = 0;
		tweenPosition.from = new Vector3(0f , 0.3f , 0f);
		tweenPosition.to = new Vector3(0f , 0.0f , 0f);
		tweenPosition.ResetToBeginning();
		tweenPosition.Play();
	}
}
