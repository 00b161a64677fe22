using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HostTests
{
	public HostTests()
	{
		Engine.Reset();
		Random.InitState(1);
	}

	[Fact]
	public void FollowKeepsItsStartOffsetOnTheChosenAxes()
	{
		GameObject leader = new GameObject("leader");
		GameObject follower = new GameObject("follower");
		follower.transform.position = new Vector3(1, 2, 3);
		Follow follow = follower.AddComponent<Follow>();
		follow.toFollow = leader.transform;
		follow.pX = true;
		follow.rotate = true;
		Engine.Frame();
		leader.transform.position = new Vector3(10, 20, 30);
		leader.transform.eulerAngles = new Vector3(0, 90, 0);
		Engine.Frame();
		Assert.Equal(new Vector3(11, 2, 3), follower.transform.position);
		Assert.Equal(90, follower.transform.eulerAngles.y, 3);
	}
}
