using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BCF_Manager;
using CutilDotNet.Types;
using CutilDotNet.Util;
using syroVo;
using Xunit;

namespace AppInterface.Tests
{
    /// <summary>
    /// Each test starts the plug-in as the CAD program's stand-in does, on the shipped model.
    /// JaltaTraInterface is one instance for the whole process, so all tests stay in this one
    /// class, which xunit runs one test at a time.
    /// </summary>
    public class PluginTests : IDisposable
    {
        /// <summary>
        /// IFC guids the tests expect model.txt to list, with Wall typed as IfcWall.
        /// </summary>
        private const string Wall = "2O2Fr$t4X7Zf8NOew3FLOH";
        private const string Slab = "1hOSvn6df7F8_7GcBWlRGQ";
        private const string Door = "0K7w7JO2P4ExyfAG5pT3NA";

        public PluginTests()
        {
            cad_ = new CadProgram.CadProgram(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "model.txt"));
        }
        public void Dispose()
        {
            // Without this, the Answer of every earlier test would stay on the process-wide
            // handler and answer the next test's requests too.
            JaltaTraInterface.Instance.handler -= cad_.Answer;
            cad_.view.Dispose();
        }

        [Fact]
        public void WindowOpensWithTitleAndIconAndSendsTheRequests()
        {
            object sender = null;
            // Records the sender of the request raised by ShowAll, which must be the plug-in's
            // window.
            DotNetCallbackEventHandler spy = (s, a) => sender = s;
            JaltaTraInterface.Instance.handler += spy;
            JaltaTraInterface.Instance.ShowAll();
            JaltaTraInterface.Instance.handler -= spy;

            Assert.Equal("JaltaTra Plugin", cad_.view.Text);
            // A plain Form carries the default icon, so a different icon shows the window set its
            // own.
            using (Form plain = new Form())
                Assert.NotSame(plain.Icon, cad_.view.Icon);
            Assert.Same(cad_.view, sender);
        }

        [Fact]
        public void WindowClosesWhenThePanelHasSaved()
        {
            cad_.view.Show();
            // Closing a form shown modelessly disposes it unless closing is canceled, so
            // IsDisposed shows the window did close.
            cad_.view.Close();
            Assert.True(cad_.view.IsDisposed);
        }

        [Fact]
        public void SetView3DFillsTheCameraThatMatchesTheOrthoFlag()
        {
            ViewPoint viewpoint = new ViewPoint();
            JaltaTraInterface.Instance.SetCamera(new Point3DF(1, 2, 3), new Point3DF(0, 1, 0), new Point3DF(0, 0, 1), 45, false);
            Assert.True(App_Interface.SetView3D(viewpoint, new Settings { linkNoObjects = true }));
            JaltaTraInterface.Instance.SetCamera(new Point3DF(4, 5, 6), new Point3DF(0, 0, -1), new Point3DF(0, 1, 0), 0.5, true);
            Assert.True(App_Interface.SetView3D(viewpoint, new Settings { linkNoObjects = true, linkVisibleObjects = true }));

            Assert.Equal(45, viewpoint.cameraPerspective.fieldOfView);
            Assert.Equal(3, viewpoint.cameraPerspective.location.z);
            Assert.Equal(0.5, viewpoint.cameraOrthogonal.viewToWorldScale);
            Assert.Equal(-1, viewpoint.cameraOrthogonal.direction.z);
            // linkNoObjects wins over linkVisibleObjects in the second call: no components are
            // added.
            Assert.Empty(viewpoint.components);
        }

        [Fact]
        public void SetView3DAddsComponentsBySettings()
        {
            App_Interface.SelectComponent(Door);

            List<Component> visible = Capture(new Settings { linkVisibleObjects = true });
            List<Component> saved = Capture(new Settings { saveSelected = true });
            List<Component> linked = Capture(new Settings { linkSelectedObjects = true });

            // With only linkVisibleObjects every shown component comes back unselected, Door
            // included, so the test expects four.
            Assert.Equal(4, visible.Count(component => component.visible && !component.selected));
            Assert.Equal(Door, Assert.Single(saved).ifcGuid);
            Assert.True(saved[0].selected);
            Assert.Equal(Door, Assert.Single(linked).ifcGuid);
            // linkSelectedObjects adds the selected Door but, unlike saveSelected, leaves it
            // marked unselected.
            Assert.False(linked[0].selected);
        }

        [Fact]
        public void ZoomTo3DSendsTheOrthogonalCameraFirstAndNothingWithoutCamera()
        {
            ViewPoint viewpoint = new ViewPoint
            {
                cameraPerspective = new CameraPerspective(new Point3D(1, 1, 1), new Vector3D(0, 1, 0), new Vector3D(0, 0, 1), 45),
                cameraOrthogonal = new CameraOrthogonal(new Point3D(2, 2, 2), new Vector3D(1, 0, 0), new Vector3D(0, 0, 1), 0.25)
            };
            App_Interface.ZoomTo3D(viewpoint, new Settings(), fullZoom: false);
            int requests = 0;
            DotNetCallbackEventHandler count = (s, a) => requests++;
            JaltaTraInterface.Instance.handler += count;
            // A viewpoint without any camera must raise no request at all, even with fullZoom.
            App_Interface.ZoomTo3D(new ViewPoint(), new Settings(), fullZoom: true);
            JaltaTraInterface.Instance.handler -= count;

            Assert.Equal(0, requests);
            Assert.True(JaltaTraInterface.Instance.GetCamera(out Point3DF location, out Point3DF direction, out Point3DF upVec, out double fovOrScale, out bool ortho));
            Assert.True(ortho);
            Assert.Equal(0.25, fovOrScale);
            Assert.Equal(new Point3DF(2, 2, 2), location);
            Assert.Equal(new Point3DF(1, 0, 0), direction);
        }

        [Fact]
        public void ZoomTo3DWithFullZoomShowsTheStoredComponentsOrEverything()
        {
            ViewPoint viewpoint = new ViewPoint { cameraPerspective = new CameraPerspective() };
            viewpoint.components.Add(new Component(Wall, "", Selected: true, Visible: true));
            viewpoint.components.Add(new Component(Door, "", Selected: false, Visible: true));
            viewpoint.components.Add(new Component(Slab, "", Selected: false, Visible: false));

            // SetComponents makes visible the union of visible and selected guids, so Wall and
            // Door show and the hidden Slab does not. Selected becomes just Wall.
            App_Interface.ZoomTo3D(viewpoint, new Settings(), fullZoom: true);
            JaltaTraInterface.Instance.GetComponents(out List<string> visible, out List<string> selected, true, true);
            // A HashSet gives no defined order, so the guids are sorted before comparing.
            Assert.Equal(new[] { Door, Wall }, visible.OrderBy(guid => guid));
            Assert.Equal(new[] { Wall }, selected);

            viewpoint.components.Clear();
            // With no stored components everything is expected to show again. ShowAll adds every
            // model guid, giving all four.
            App_Interface.ZoomTo3D(viewpoint, new Settings(), fullZoom: true);
            JaltaTraInterface.Instance.GetComponents(out visible, out selected, true, false);
            Assert.Equal(4, visible.Count);
        }

        [Fact]
        public void CreateSnapshotWritesTheFile()
        {
            // A new guid name keeps the file from clashing with any other in the temp folder.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            Assert.True(App_Interface.CreateSnapshot(path));
            Assert.True(File.Exists(path));
            File.Delete(path);
        }

        [Fact]
        public void ComponentCacheGivesTheIfcTypesOfTheModelsComponents()
        {
            ViewPoint viewpoint = new ViewPoint();
            viewpoint.components.Add(new Component(Wall, "", Selected: false, Visible: true));
            viewpoint.components.Add(new Component("unknown", "", Selected: false, Visible: true));

            Assert.True(App_Interface.CreateComponentCache(viewpoint));
            Assert.Equal("IfcWall", App_Interface.GetComponentIfcType(Wall));
            Assert.Equal("", App_Interface.GetComponentIfcType("unknown"));
            // An empty viewpoint fails, yet the test expects the cache from the call before to
            // stay in place.
            Assert.False(App_Interface.CreateComponentCache(new ViewPoint()));
            Assert.Equal("IfcWall", App_Interface.GetComponentIfcType(Wall));
        }

        [Fact]
        public void SelectComponentSelectsOnlyAGuidOfTheModel()
        {
            Assert.True(App_Interface.SelectComponent(Wall));
            // An unknown guid leaves the answer unhandled and the selection untouched, so Wall
            // stays the only selected guid.
            Assert.False(App_Interface.SelectComponent("unknown"));
            JaltaTraInterface.Instance.GetComponents(out List<string> visible, out List<string> selected, false, true);
            Assert.Equal(new[] { Wall }, selected);
        }

        [Fact]
        public void RequestsFallBackWhenTheAnswerIsLeftOut()
        {
            // Answers every request as handled but adds only a camera position and a visible list,
            // with no other camera values, no selected list and no component cache.
            DotNetCallbackEventHandler partial = (s, a) =>
            {
                a.AddParam(new DotNetCallbackArgsParamRPT3("CameraPosition", new Point3DF(1, 2, 3)));
                a.AddParam(new DotNetCallbackArgsParamStringList("visible", new List<string> { Wall }));
                a.Handled = true;
            };
            List<string> wall = new List<string> { Wall };
            // Filled through the real Answer first, so the later empty type shows this cache did
            // not survive.
            JaltaTraInterface.Instance.CreateComponentCache(wall);
            // Swapped so that only the partial handler answers; the later removal in Dispose then
            // leaves the handler unchanged.
            JaltaTraInterface.Instance.handler -= cad_.Answer;
            JaltaTraInterface.Instance.handler += partial;
            bool camera = JaltaTraInterface.Instance.GetCamera(out Point3DF location, out Point3DF direction, out Point3DF upVec, out double fovOrScale, out bool ortho);
            bool components = JaltaTraInterface.Instance.GetComponents(out List<string> visible, out List<string> selected, true, true);
            bool cache = JaltaTraInterface.Instance.CreateComponentCache(wall);
            JaltaTraInterface.Instance.handler -= partial;

            Assert.True(camera);
            // The test expects the camera call to still succeed but to fall back entirely to
            // origin, scale 1.0 and ortho false, ignoring even the supplied position.
            Assert.Equal(new Point3DF(0, 0, 0), location);
            Assert.Equal(1.0, fovOrScale);
            Assert.False(ortho);
            // A missing selected list fails the whole call and empties both lists, the supplied
            // visible one included.
            Assert.False(components);
            Assert.Empty(visible);
            Assert.Empty(selected);
            Assert.False(cache);
            Assert.Equal("", JaltaTraInterface.Instance.GetComponentIfcType(Wall));
        }

        /// <summary>
        /// A fresh viewpoint per capture keeps components from piling up across the settings
        /// compared.
        /// </summary>
        private static List<Component> Capture(Settings settings)
        {
            ViewPoint viewpoint = new ViewPoint();
            Assert.True(App_Interface.SetView3D(viewpoint, settings));
            return viewpoint.components;
        }

        private readonly CadProgram.CadProgram cad_;
    }
}
