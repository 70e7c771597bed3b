using UnityEngine;

/// <summary>
/// A job that AITaskSystem hands to AI planes, such as collecting the item at target.
/// </summary>
public class Task
{
	public TaskType taskType;
	public Transform target;

	public Task(TaskType taskType, Transform target)
	{
		this.taskType = taskType;
		this.target = target;
	}
}
