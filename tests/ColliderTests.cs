using UnityEngine;
using Xunit;

public class ColliderTests
{
    [Fact]
    public void 边界销毁_destroys_what_moves_into_its_trigger()
    {
        Scene.New();
        Scene.Box("边界", new Vector3(10, 0, 0), true).AddComponent<Data_边界销毁>();
        GameObject pea = Scene.Box("pea", Vector3.zero, false);
        // Far from the border, the pea survives.
        Engine.Step(2);
        Assert.True(pea != null);

        pea.transform.position = new Vector3(9.6f, 0, 0);
        // Once moved into the trigger, it is gone within one step.
        Engine.Step();
        Assert.True(pea == null);
    }

    [Fact]
    public void 近战碰撞_holds_the_units_inside_its_trigger_until_they_leave()
    {
        Scene.New();
        var owner = new GameObject("owner").AddComponent<Data_单位主属性>();
        GameObject sensor = Scene.Box("sensor", Vector3.zero, true);
        // The sensor fills its owner's 判断_当前目标集, not a set of its own.
        sensor.AddComponent<Data_近战碰撞主属性>().Data_主属性 = owner;
        GameObject zombie = Scene.Box("zombie", new Vector3(5, 0, 0), false);
        var unit = zombie.AddComponent<Data_单位主属性>();
        Engine.Step();
        Assert.Empty(owner.判断_当前目标集);

        zombie.transform.position = new Vector3(0.5f, 0, 0);
        Engine.Step();
        Assert.Equal(new[] { unit }, owner.判断_当前目标集);

        // Leaving the trigger takes the unit out of the set again.
        zombie.transform.position = new Vector3(5, 0, 0);
        Engine.Step();
        Assert.Empty(owner.判断_当前目标集);
    }
}
