/*
 * Drives a shrinking gas circle. SetPosionGasPosition scatters its start around a given point and
 * clamps it into the map range. While active is set, FixedUpdate shrinks the scale toward minSize,
 * drifts the circle toward targetPosition, scrolls its textures and keeps safePoint on its centre.
 * A car leaving the trigger gets PoisonStart and one entering gets PoisonStop, so the inside of
 * the circle is the safe area. ChangeCenterPoint is called by Invoke name, which Reset cancels.
 */
using UnityEngine;

public class PoisonGas : MonoBehaviour
{
	[SerializeField]
	private SafePoint safePoint;

	[SerializeField]
	private Vector3 centerPosition;

	private Transform myTransform;
	private float nowSize;
	[SerializeField]
	private Vector2 moveRangeX; //地圖可以移動的範圍x
	[SerializeField]
	private Vector2 moveRangeY; //地圖可以移動的範圍y

	[SerializeField]
	private Vector3 targetPosition;//要移動至的位置
	[SerializeField]
	private float maxSize = 25f; //最大波圓半徑
	private float minSize = 1f; //最小波圓半徑
	[SerializeField]
	private float moveSpeed = 1f; //波圓移動速度

	[SerializeField]
	private float toMinimumSizeUsedTime_Minute; //他將花幾分鐘的時間，使其大小達到最小(minSize)

	private float reduceSpeedPerSecond;
	
	private bool active; //true:控制波圓減少大小
	/// <summary>
	/// Suppresses the broadcast on the first ChangeCenterPoint call; Reset restores it.
	/// </summary>
	private bool once = true;

	[SerializeField]
	private Material myMaterial;
	[SerializeField]
	private float textureScale;  //原本
	/// <summary>
	/// Texture scale per unit of circle size, so the texture keeps a fixed tiling density as the
	/// circle shrinks.
	/// </summary>
	private float textureScaleRate;
	private Vector2 scaleVector2; //x=scalevector2.x y=scalevector2.y
	private Vector2 offsetVector2; //x=0 y=0
	[SerializeField]
	private Vector2 offsetVector2Speed;

	[SerializeField]
	private Renderer wuRenderer;
	[SerializeField]
	private Renderer wu2Renderer;
	private Vector2 wu2OffsetVector2;
	[SerializeField]
	private float wu2Speed;

	//--------

	public void SetPosionGasPosition( Vector3 position )
	{
		myTransform = transform;
		myMaterial.mainTextureScale = new Vector2(textureScale,textureScale);
		// textureScale 10 with maxSize 25 gives 0.4, so MaterialScale sets a scale of 5 at nowSize
		// 12.5.
		textureScaleRate = textureScale/maxSize; //ex:原始10/最大size10 = 1

		position.y = 10f;

		// The offset radius is maxSize×100−200, which is 2300 with the default 25. x and z are
		// then clamped; for example, x 3000 with moveRangeX (−2000, 2000) becomes 2000.
		position = MyRandom.SpheresSideRandomPoint2D((maxSize*100)-200) + position;
		position.x = ( position.x < moveRangeX.x )? moveRangeX.x: ( position.x > moveRangeX.y ) ? moveRangeX.y: position.x;
		// moveRangeY bounds the z axis.
		position.z = ( position.z < moveRangeY.x )? moveRangeY.x: ( position.z > moveRangeY.y ) ? moveRangeY.y: position.z;

		myTransform.position = position;
	}

	//--------

	public void Pause() //暫停收縮
	{
		active = false;
	}

	public void Active()
	{
	}
	
	public void Reset()
	{
		// Deactivating the object also stops FixedUpdate and the trigger callbacks.
		gameObject.SetActive( false );
		HideRenderer();
		
		once = true;
		active = false;
		CancelInvoke( "ChangeCenterPoint" );
	}

	void FixedUpdate()
	{ 
		if ( active ) 
		{
			nowSize -= reduceSpeedPerSecond*Time.deltaTime;
			// Clamping to exactly minSize is what lets the texture methods below stop updating
			// once the circle is fully shrunk.
			nowSize = ( nowSize < minSize ) ? minSize: nowSize;
			myTransform.localScale = new Vector3( nowSize, 1, nowSize );

			Move();
			MaterialScale();
			MaterialOffset();
			RotateWu();
			SafePointFollowPoisonGas();
		}
	}

	void OnTriggerEnter( Collider other )
	{
		if ( other.attachedRigidbody != null ) 
		{
			Car car = other.attachedRigidbody.GetComponent<Car>();
			// Only a car is poisoned; any other body is let through.
			if ( car != null ) 
			{
				// Stopping poison on entry and starting it on exit makes the inside the safe zone.
				car.PoisonStop();
			}
		}

	}

	void OnTriggerExit( Collider other )
	{
		if ( other.attachedRigidbody == null ) 
		{
			return;
		}

		Car car = other.attachedRigidbody.GetComponent<Car>();

		// Destroyed cars are not poisoned again.
		if ( car != null && !car.beDestroy ) 
		{
			car.PoisonStart();
		}
	}
	
	//--------

	private void ChangeCenterPoint()
	{
		// The new target is centerPosition plus a random offset from MyRandom, built from half the
		// X move range bounds.
		targetPosition = ( centerPosition ) + MyRandom.BetweenTwoCubesRandomPoint2D( (int)(moveRangeX.x*0.5f) , (int)(moveRangeX.y*0.5f) );

		if ( !once ) 
		{
			SendBroadcast( GameBroadcastEventType.TheSafetyPointChange, string.Empty );
		}
		else 
		{
			once = false;
		}
	}

	private void SendBroadcast( GameBroadcastEventType gameBroadcastEventType, string who )
	{
		// Looked up by tag on each call. Without the broadcast system the message is dropped.
		GameObject broadcastSystem = GameObject.FindWithTag( "BroadcastSystem" );
		if ( broadcastSystem ) 
		{
			broadcastSystem.GetComponent<BroadcastSystem>().AddNewBroadcastMessage( gameBroadcastEventType, who );
		}
	}
	
	//--------

	private void Move()
	{
		Vector3 dir = ( targetPosition - myTransform.position ).normalized;
		dir.y = 0;
		if ( ( targetPosition - myTransform.position ).sqrMagnitude > 1 ) //因為座標不會座的那麼準 所以我設定若距離小於的時候停止
		{
			// Speed is moveSpeed units per second, whatever the current size.
			myTransform.Translate( dir*moveSpeed*Time.deltaTime );
		}
	}

	//--------

	private void SafePointFollowPoisonGas() //安全區重疊毒圈
	{
		Vector3 safePointPosition = myTransform.position;
		// Keeps the safe point at a fixed height of 1.5 while it follows x and z.
		safePointPosition.y = 1.5f;
		safePoint.transform.position = safePointPosition;
	}

	//--------

	private void MaterialScale()
	{
		if ( nowSize != minSize ) 
		{
			scaleVector2.x = textureScaleRate*nowSize;
			scaleVector2.y = textureScaleRate*nowSize;

			myMaterial.mainTextureScale = scaleVector2;
		}
	}

	private void MaterialOffset()
	{
		if ( nowSize != minSize ) 
		{
			offsetVector2.x += Time.deltaTime*offsetVector2Speed.x;
			offsetVector2.y += Time.deltaTime*offsetVector2Speed.y;
			// Offsets wrap back to 0 after passing 1, which is one full texture repeat.
			offsetVector2.x = ( offsetVector2.x > 1f )? 0: offsetVector2.x;
			offsetVector2.y = ( offsetVector2.y > 1f )? 0: offsetVector2.y;
			
			myMaterial.mainTextureOffset = offsetVector2;
		}
	}

	private void RotateWu()
	{
		if ( nowSize != minSize ) 
		{
			wu2OffsetVector2.x += Time.deltaTime*wu2Speed;
			wu2OffsetVector2.x = ( wu2OffsetVector2.x > 1f )? 0: wu2OffsetVector2.x;
			
			wu2Renderer.material.mainTextureOffset = wu2OffsetVector2;
		}
	}

	private void ShowRenderer()
	{
		wuRenderer.enabled = true;
		wu2Renderer.enabled = true;
	}
	
	private void HideRenderer()
	{
		wuRenderer.enabled = false;
		wu2Renderer.enabled = false;
	}

	//--------
}
