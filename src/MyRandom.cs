using UnityEngine;
using PathologicalGames;

public class MyRandom : MonoBehaviour 
{
	public static Vector3 BetweenTwoCubesRandomPoint2D(float minHalfOfCubeSide, float maxHalfOfCubeSide)
	{
		Vector3 randomPoint = Vector3.zero;
		randomPoint.y = 0;
		int axis=Random.Range (0, 2);
		int side=0;
		if(axis==0)
		{
			side=Random.Range (0, 2);
			// The float Range includes its upper end, so ±max is reachable. Example: min 10, max 20
			// gives x in 10..20 or -20..-10.
			randomPoint.x+=side==0? Random.Range (minHalfOfCubeSide, maxHalfOfCubeSide):Random.Range (-minHalfOfCubeSide, -maxHalfOfCubeSide);
			// One axis is pushed into the band between the two squares and the other spans the
			// whole outer square, so the point lands in the ring between them.
			randomPoint.z+=Random.Range (-maxHalfOfCubeSide, maxHalfOfCubeSide);
		}else
		{
			randomPoint.x+=Random.Range (-maxHalfOfCubeSide, maxHalfOfCubeSide);
			side=Random.Range (0, 2);
			randomPoint.z+=side==0? Random.Range (minHalfOfCubeSide, maxHalfOfCubeSide):Random.Range (-minHalfOfCubeSide, -maxHalfOfCubeSide);
		}

		return randomPoint;
	}

	public static Vector3 BetweenTwoSpheresRandomPoint2D(float minSphereRadius, float maxSphereRadius)
	{
		// The float range -1 to 1.1 leans slightly positive, and a (0,0) pick normalizes to zero,
		// which returns the origin.
		Vector3 direction =new Vector3(Random.Range(-1, 1.1f), 0, Random.Range(-1, 1.1f));

		// Float Range includes its upper end, so the distance runs from min to max.
		return direction.normalized*Random.Range(minSphereRadius, maxSphereRadius);
	}

	/// <summary>
	/// 球体的侧面的距离为半径的随机的一个点
	/// </summary>
	/// <returns>The side random point2 d.</returns>
	/// <param name="radius">Radius.</param>
	public static Vector3 SpheresSideRandomPoint2D(float radius)
	{
		Vector3 direction =new Vector3(Random.Range(-1, 1.1f), 0, Random.Range(-1, 1.1f));

		return direction.normalized*radius;
	}
}
