using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the tasks that items announce and hands AI planes the nearest one. A task stays listed while
/// planes work on it, so a cancelled task can be taken by another plane; a task whose target is gone is
/// over and is dropped.
/// </summary>
public class AITaskSystem : MonoBehaviour
{
	private List<Task> tasks = new List<Task>();

	public void CreateTask(TaskType taskType, Transform target)
	{
		tasks.Add(new Task(taskType, target));
	}

	/// <summary>
	/// Returns the task whose target is nearest to position, or null when there is none.
	/// </summary>
	public Task RequestTask(Vector3 position)
	{
		tasks.RemoveAll(task => task.target == null);

		Task nearestTask = null;
		float minSqrDistance = float.MaxValue;
		for (int i = 0; i < tasks.Count; i++)
		{
			float sqrDistance = (tasks[i].target.position - position).sqrMagnitude;
			if (sqrDistance < minSqrDistance)
			{
				minSqrDistance = sqrDistance;
				nearestTask = tasks[i];
			}
		}
		return nearestTask;
	}

	public void RemoveTask(Task task)
	{
		tasks.Remove(task);
	}
}
