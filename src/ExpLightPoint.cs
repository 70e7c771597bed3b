/*
 * A pooled experience point that checks in with GameResetSystem when initialised and returns to
 * the pool once it is 800 units or more from its target. DestroyObj checks out before recycling,
 * while ForceDestroyObj recycles without checking out. Both first remove any MoveToTarget
 * component.
 */
using UnityEngine;

public class ExpLightPoint : MonoBehaviour 
{
	[SerializeField]
	private GameItem gameItem;
	private Transform target;
	private Transform myTransform;
	private bool isCheckIn;
	
	private void Awake()
	{
		myTransform = transform;
	}
	
	public void Initialized(Transform target, bool isCheckIn)
	{
		this.isCheckIn = isCheckIn;
		this.target = target;
		gameItem.Initialized();
		GameResetSystem.CheckInExpLightPoint(this, isCheckIn);
		// A random first delay spreads the checks over frames. 640000 is 800 squared.
		InvokeRepeating("CheckDistance",UnityEngine.Random.Range(0.1f,1f),1f);
	}
	
	public void DestroyObj()
	{
		CancelInvoke("CheckDistance");
		GameResetSystem.CheckOutExpLightPoint(this, isCheckIn);
		
		MoveToTarget moveToTarget = GetComponent<MoveToTarget>();
		if(moveToTarget) Destroy(moveToTarget);
		
		GamePool.expLightPointPool.Recycle(gameObject);
	}
	
	public void ForceDestroyObj()
	{
		CancelInvoke("CheckDistance");
		
		MoveToTarget moveToTarget = GetComponent<MoveToTarget>();
		if(moveToTarget) Destroy(moveToTarget);
		
		GamePool.expLightPointPool.Recycle(gameObject);
	}
	
	private void CheckDistance()
	{
		if((myTransform.position - target.position).sqrMagnitude >= 640000f)
		{
			DestroyObj();
		}
	}
}
