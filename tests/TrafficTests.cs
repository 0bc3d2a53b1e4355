/*
 * Tests the spline traffic pieces: a traffic car that pauses for obstacles in its sensor mask and
 * resumes after a delay, wheels that spin only while moving and visible, the animator speed copy,
 * and a spawn point's occupancy from masked bodies.
 */
using SWS;
using UnityEngine;
using Xunit;

public class TrafficTests : GameTest
{
    /// <summary>
    /// Box collider on the given layer, used as a body the sensors either count or ignore.
    /// </summary>
    static BoxCollider Body(int layer)
    {
        var c = Go("Body" + layer).AddComponent<BoxCollider>();
        c.gameObject.layer = layer;
        return c;
    }

    [Fact]
    public void TrafficCarStopsForObstaclesAndDrivesOnAfterTheyLeave()
    {
        var car = Go("Traffic").AddComponent<splineMove>();
        var wheel = Go("Wheel", car.transform).AddComponent<TrafficWheel>();
        wheel.wheelDirection = Vector3.right;
        var sensor = Go("Sensor", car.transform, false).AddComponent<TrafficCollision>();
        sensor.trafficWheels = new[] { wheel };
        // Only layer 8 counts as an obstacle for this sensor.
        sensor.collisionMask = 1 << 8;
        sensor.gameObject.SetActive(true);
        Frames(30);
        // After 30 frames the car has moved 2 to 3 units along z and the wheel reports speed 5 and
        // has turned.
        Assert.InRange(car.transform.position.z, 2, 3);
        Assert.Equal(5, wheel.speed);
        Assert.NotEqual(Quaternion.identity, wheel.transform.localRotation);

        var obstacle = Body(8);
        // A layer 0 body is ignored. A layer 8 body pauses the car and stops the wheel.
        sensor.SendMessage("OnTriggerStay", Body(0));
        Assert.False(car.Paused);
        sensor.SendMessage("OnTriggerStay", obstacle);
        Assert.True(car.Paused && wheel.Stoped);
        var stoppedAt = car.transform.position;
        var wheelAt = wheel.transform.localRotation;
        // The obstacle leaves and returns 60 frames later, before the car resumes. For the 120
        // frames after that, neither the car nor the wheel moves.
        sensor.SendMessage("OnTriggerExit", obstacle);
        Frames(60);
        sensor.SendMessage("OnTriggerStay", obstacle);
        Frames(120);
        Assert.True(car.Paused);
        Assert.Equal(stoppedAt, car.transform.position);
        Assert.Equal(wheelAt, wheel.transform.localRotation);

        // After the final exit the car is still paused 120 frames later but moving within the next
        // 10, so it resumes only after a delay between those frame counts.
        sensor.SendMessage("OnTriggerExit", obstacle);
        Frames(120);
        Assert.True(car.Paused);
        Frames(10);
        Assert.False(car.Paused || wheel.Stoped);
        Assert.True(car.transform.position.z > stoppedAt.z);
    }

    [Fact]
    public void WheelSpinsOnlyWhileVisible()
    {
        var car = Go("Traffic").AddComponent<splineMove>();
        var wheel = Go("Wheel", car.transform).AddComponent<TrafficWheel>();
        wheel.wheelDirection = Vector3.right;
        Frames(1);
        // While invisible the wheel keeps its rotation; once visible again it turns.
        wheel.SendMessage("OnBecameInvisible");
        var at = wheel.transform.localRotation;
        Frames(10);
        Assert.Equal(at, wheel.transform.localRotation);
        wheel.SendMessage("OnBecameVisible");
        Frames(10);
        Assert.NotEqual(at, wheel.transform.localRotation);
    }

    [Fact]
    public void AnimatorGetsTheSplineSpeed()
    {
        var go = Go("Walker", null, false);
        var mover = go.AddComponent<AnimatorSplineMove>();
        mover.speed = 3;
        mover.animationTag = "walk";
        go.SetActive(true);
        Frames(60);
        // The animator float named by animationTag receives the spline speed 3, and the walker
        // travels about 3 units along z.
        Assert.Equal(3, go.GetComponent<Animator>().GetFloat("walk"));
        Assert.Equal(3, go.transform.position.z, 1);
    }

    [Fact]
    public void SpawnPointIsOccupiedWhileAMaskedBodyStays()
    {
        var point = Go("Spawn").AddComponent<SpawnPointController>();
        point.layers = 1 << 9;
        // Only bodies on layer 9 occupy the point. An unrelated body leaving does not free it; the
        // same car leaving does.
        point.SendMessage("OnTriggerStay", Body(0));
        Assert.False(point.IsOccupied);
        var car = Body(9);
        point.SendMessage("OnTriggerStay", car);
        Assert.True(point.IsOccupied);
        point.SendMessage("OnTriggerExit", Body(0));
        Assert.True(point.IsOccupied);
        point.SendMessage("OnTriggerExit", car);
        Assert.False(point.IsOccupied);
    }
}
