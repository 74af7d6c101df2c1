/*
 * Tests plug-in discovery and class-id JSON with types declared here. The assembly is marked as
 * both a plug-in library and a JSON serialize assembly, TestDevice is the plug-in found for
 * ITestDevice, and Circle carries the class id that is written and read back. Startup.Init runs
 * before any factory lookup, and JsonConvertTypeManager.Init runs before any serialising.
 */
using System.Collections.Generic;
using SysaLix.PluginCore;
using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;
using Xunit;

[assembly: PluginLib("SysaLix.Tests")]
[assembly: AssemblyJsonSerialize("SysaLix.Tests")]

namespace SysaLix.Tests
{
    public interface ITestDevice
    {
        int InitCount { get; }
    }

    /// <summary>
    /// Init counts its calls, so the test can see how many times Startup initialised the device.
    /// </summary>
    public class TestDevice : ITestDevice, IInitiable
    {
        public int InitCount { get; private set; }

        public bool Init()
        {
            InitCount++;
            return true;
        }

        public void Uninit()
        {
        }
    }

    public interface IShape
    {
        string Name { get; set; }
    }

    /// <summary>
    /// This id is written as $ClassId and picks Circle when the JSON is read back as IShape.
    /// </summary>
    [JsonSerializeFlag("7d1f3a52-2d44-4c43-9c4e-6a1d0f6a9c11")]
    public class Circle : IShape
    {
        public string Name { get; set; }

        public double Radius { get; set; }

        public IShape Inner { get; set; }

        public Dictionary<int, IShape> Parts { get; set; }
    }

    public class PluginCoreTests
    {
        [Fact]
        public void StartupRegistersAndInitialisesPluginsOfAPluginLib()
        {
            Startup.Init(new[] { typeof(ITestDevice) });

            var device = PluginManager.Instance.GetFactory<ITestDevice>();
            Assert.IsType<TestDevice>(device);
            // Startup called Init exactly once on the device it registered.
            Assert.Equal(1, device.InitCount);
            Assert.Contains(PluginManager.Instance.PluginLibs, x => x.Name == "SysaLix.Tests");
            // No plug-in implements IShape, so no factory is found for it.
            Assert.Null(PluginManager.Instance.GetFactory<IShape>());
        }

        [Fact]
        public void JsonRoundTripRestoresConcreteTypesByClassId()
        {
            JsonConvertTypeManager.Init();
            IShape shape = new Circle { Name = "c", Radius = 2.5, Inner = new Circle { Name = "inner" }, Parts = new Dictionary<int, IShape> { [1] = new Circle { Name = "part" } } };

            var json = shape.Serialize();
            Assert.Contains("\"$ClassId\": \"7d1f3a52-2d44-4c43-9c4e-6a1d0f6a9c11\"", json);

            // Properties declared as IShape, including dictionary values, are also restored as
            // Circle.
            var back = Assert.IsType<Circle>(json.Deserialize<IShape>());
            Assert.Equal(2.5, back.Radius);
            Assert.Equal("inner", Assert.IsType<Circle>(back.Inner).Name);
            Assert.Equal("part", Assert.IsType<Circle>(back.Parts[1]).Name);

            var clone = shape.SerializingClone();
            Assert.NotSame(shape, clone);
            Assert.Equal("c", clone.Name);

            // Arrays keep their plain values and their nesting.
            var list = Assert.IsType<List<object>>("{\"a\": [1, \"x\", [2, 3], {\"b\": 4}]}".DeserializeToDictionary()["a"]);
            // Integers come back as long and strings unchanged, with nested arrays as lists and
            // nested objects as dictionaries.
            Assert.Equal(new object[] { 1L, "x" }, list.GetRange(0, 2));
            Assert.Equal(new List<object> { 2L, 3L }, list[2]);
            Assert.Equal(4L, Assert.IsType<Dictionary<string, object>>(list[3])["b"]);
        }
    }
}
