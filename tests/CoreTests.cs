/*
 * Checks the singleton base and the inspector attributes. A counting subclass shows that Get
 * builds one instance under _Managers and runs Initial once. Copies placed in the scene before Get
 * are destroyed and replaced by a built one, and destroying a later copy leaves the current
 * instance. Attribute values are read back by reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary> Singleton managers and the inspector attributes. </summary>
public class CoreTests : SceneTest
{
    private class CountingManager : MonoSingleton<CountingManager>
    {
        /// <summary>
        /// Counts Initial runs for this instance.
        /// </summary>
        public int initials;

        protected override void Initial()
        {
            initials++;
        }

        protected override void Destroy()
        {
        }
    }

    private class Marked
    {
        [HorizontalLine] public int line;
        [InspectorButton("Reset", ButtonWidth = 120)] public bool button;
        [MinMaxSlider] public float unit;
        [MinMaxSlider(5f, 2f)] public float reversed;
    }

    [Fact]
    public void ManagerIsBuiltUnderManagersOnceAndSeveralCopiesAreReplaced()
    {
        CountingManager built = CountingManager.Get();
        Assert.Same(built, CountingManager.Get());
        Assert.Equal("_Managers", built.transform.parent.gameObject.name);
        Assert.Equal(1, built.initials);

        Object.Destroy(built.gameObject);
        CountingManager first = new GameObject("a").AddComponent<CountingManager>();
        CountingManager second = new GameObject("b").AddComponent<CountingManager>();
        CountingManager fresh = CountingManager.Get();
        // Both copies compare equal to null, as Unity objects do once destroyed, so Get kept
        // neither of them.
        Assert.True(first == null && second == null);
        Assert.Equal("_Managers", fresh.transform.parent.gameObject.name);
        Assert.Equal(1, fresh.initials);

        Object.Destroy(new GameObject("c").AddComponent<CountingManager>().gameObject);
        Assert.Same(fresh, CountingManager.Get());
        Assert.Equal(1, fresh.initials);
    }

    [Fact]
    public void AttributesCarryTheirValuesAndPairsReadBack()
    {
        // Each GetCustomAttribute call builds a new attribute, so it picks up thickness 4 here.
        // The static is set back to 2 straight after, so later tests see it unchanged.
        HorizontalLineAttribute.kDefaultThickness = 4;
        HorizontalLineAttribute line = typeof(Marked).GetField("line").GetCustomAttribute<HorizontalLineAttribute>();
        HorizontalLineAttribute.kDefaultThickness = 2;
        Assert.Equal((4, 10), (line.Thickness, line.Padding));

        InspectorButtonAttribute button = typeof(Marked).GetField("button").GetCustomAttribute<InspectorButtonAttribute>();
        Assert.Equal(("Reset", 120f), (button.MethodName, button.ButtonWidth));
        MinMaxSliderAttribute unit = typeof(Marked).GetField("unit").GetCustomAttribute<MinMaxSliderAttribute>();
        MinMaxSliderAttribute reversed = typeof(Marked).GetField("reversed").GetCustomAttribute<MinMaxSliderAttribute>();
        // The bare slider gives 0 to 1, and reversed bounds are kept as given, not swapped.
        Assert.Equal((0f, 1f, 5f, 2f), (unit.min, unit.max, reversed.min, reversed.max));

        IntTwoValueAtttribute pair = new IntTwoValueAtttribute();
        Scene.Set(pair, "_firstValue", 3);
        Scene.Set(pair, "_secondValue", 7);
        Assert.Equal((3, 7), (pair.First, pair.Second));
    }
}
