/*
 * Unit checks for the app's helpers, run inside the Phone fixture: serialization round trips, a
 * live WebApi call to the test server, estate lookups, string and version utilities, input
 * validators, node and collection extensions, and one list adapter. The lookup asserts all walk
 * the fixture that Estate builds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Widget;
using DoorAndroid.Nodes;
using DotNet.Utilities;
using StandIn;
using Xunit;

namespace DoorAndroid.Tests
{
    public class HelperTests : Phone
    {
        public class Sample
        {
            public string Name { get; set; }
            public int Count { get; set; }
        }

        /// <summary>
        /// One area with two cells. The first cell holds two doors and the second none, so lookups
        /// can hit a filled list, an empty list and a missing name.
        /// </summary>
        static Area[] Estate()
        {
            var area = new Area(1, "阳光花园", 2);
            area.Cells[0] = new Cell("1单元", 2);
            area.Cells[0].Doors[0] = new Door("东大门", 101, true);
            area.Cells[0].Doors[1] = new Door("1单元门", 111, false);
            area.Cells[1] = new Cell("2单元", 0);
            return new[] { area };
        }

        [Fact]
        public void Helpers()
        {
            var helper = new SerializeHelper();
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            helper.Save(new Sample { Name = "门", Count = 3 }, file);
            Assert.Equal(3, ((Sample)helper.Load(typeof(Sample), file)).Count);
            Assert.Equal("门", helper.FromXml<Sample>(helper.ToXml(new Sample { Name = "门" })).Name);
            Assert.Equal("1单元", SerializeHelper.FromBinary<string>(SerializeHelper.ToBinary("1单元")));

            var api = new WebApi(System.Environment.GetEnvironmentVariable("DOOR_SERVER") + "/api/user/checkMobile");
            // Recv before any Send throws ArgumentException. After Send, it returns a response
            // that ParseResponseStr turns into a map with success true.
            Assert.Throws<ArgumentException>(() => api.Recv());
            api.Send("mobile=13900000000");
            Assert.True((bool)fxUtil.ParseResponseStr(api.Recv())["success"]);

            var estate = Estate();
            Assert.Equal(new[] { "阳光花园" }, fxUtil.GetAreas(estate));
            Assert.Equal(new[] { "1单元", "2单元" }, fxUtil.GetCells(estate, "阳光花园"));
            // GetDoors returns the cell's own array. An unknown cell gives null, and an unknown
            // area gives null from GetDoorsList. GetCells throws NullReferenceException for an
            // unknown area and ArgumentNullException for an empty name.
            Assert.Same(estate[0].Cells[0].Doors, fxUtil.GetDoors(estate, "阳光花园", "1单元"));
            Assert.Equal(new[] { "东大门", "1单元门" }, fxUtil.GetDoorsList(estate, "阳光花园", "1单元"));
            Assert.Empty(fxUtil.GetDoorsList(estate, "阳光花园", "2单元"));
            Assert.Null(fxUtil.GetDoors(estate, "阳光花园", "9单元"));
            Assert.Null(fxUtil.GetDoorsList(estate, "翠湖小区", "1单元"));
            Assert.Throws<ArgumentNullException>(() => fxUtil.GetCells(estate, ""));
            Assert.Throws<NullReferenceException>(() => fxUtil.GetCells(estate, "翠湖小区"));

            // Each character fills one byte, first character lowest: A (0x41) is the low byte and
            // D (0x44) the high one. ConvertUIntToString reverses this.
            Assert.Equal(0x44434241u, fxUtil.ConvertStringToUInt("ABCD"));
            Assert.Equal("ABCD", fxUtil.ConvertUIntToString(0x44434241u));
            Assert.Equal(1, fxUtil.CompareVersion("1.2", "1.1"));
            Assert.Equal(-1, fxUtil.CompareVersion("1.1", "1.2"));
            Assert.Equal(1, fxUtil.CompareVersion("2.0", "1.9"));
            Assert.Equal(0, fxUtil.CompareVersion("1.0", "1.0"));
            // Versions compare part by part, with missing parts counted as zero, so 1.0.1 beats
            // 1.0 and 1.0 equals 1.0.0.
            Assert.Equal(1, fxUtil.CompareVersion("1.0.1", "1.0"));
            Assert.Equal(0, fxUtil.CompareVersion("1.0", "1.0.0"));
            Assert.Matches("^[0-9]{10}$", fxUtil.NewGUID());
            var then = DateTime.Now.AddSeconds(-1);
            // The first call, made a second after then, is a long press. Because the immediate
            // second call is not, that first call must have moved then through the ref.
            Assert.True(fxUtil.IsLongPress(ref then));
            Assert.False(fxUtil.IsLongPress(ref then));

            Assert.True(CheckValid.Phone("13800000001"));
            Assert.False(CheckValid.Phone("2380000000"));
            Assert.True(CheckValid.Email("user1@mail.example"));
            Assert.False(CheckValid.Email("user1.mail.example"));
            Assert.True(CheckValid.Password("abc123"));
            Assert.False(CheckValid.Password("ab1"));

            var nodes = new[] { new Node<int> { Value = 1 }, new Node<int> { Value = 2 }, new Node<int> { Value = 1 } };
            Assert.Equal(new[] { 1, 2, 1 }, nodes.Values());
            // Duplicates returns every element whose key repeats, so both 1s and not one per key.
            Assert.Equal(new[] { 1, 1 }, nodes.Values().Duplicates(v => v));
            Assert.False(new[] { 1 }.IsMultiple());
            Assert.Equal("1.5", "{0}".FormatInvariant(1.5));

            // The adapter is given Device.Top, so a screen is started first. GetView with no
            // recycled view returns a TextView showing each tuple's first string.
            Start(typeof(ProgressDialogScreen));
            var adapter = new GradientBackground_Adapter(Device.Top, new List<Tuple<string, string, int>> { Tuple.Create("行一", "", 0), Tuple.Create("行二", "", 0) });
            var rows = Enumerable.Range(0, adapter.Count).Select(i => (TextView)adapter.GetView(i, null, null)).ToList();
            Assert.Equal(new[] { "行一", "行二" }, rows.Select(r => r.Text));
        }
    }
}
