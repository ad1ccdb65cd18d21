/*
 * Bridges the plugin to the CAD host through one event. Each host operation builds a
 * DotNetCallbackArgs whose first string parameter names the command, raises handler with the
 * registered view as sender, and then reads any results the subscriber wrote back into the same
 * args. The singleton is created by the static constructor, and view_ stays null until a
 * JaltaTraView registers itself through SetView. CreateComponentCache fills a GUID-to-type
 * dictionary that GetComponentIfcType later reads without contacting the host. JaltaTraView hosts
 * the main dialog and cancels closing when saving is refused.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using cadUIDotNet.Manager;
using CutilDotNet.Translation;
using CutilDotNet.Util;
using CutilDotNet.Types;

namespace syroVo
{
    // DotNet interface allowing control from within CADS
    public sealed class JaltaTraInterface
    {         
         private JaltaTraInterface()
         {
            componentCache_ = new Dictionary<string, string>();
         }
         static JaltaTraInterface()
         {
            Instance = new JaltaTraInterface();
         }
         public static JaltaTraInterface Instance { get; }
         public void SetView(JaltaTraView view)
         {
            view_ = view;
         }
         public bool CreateSnapshot(string snapshotPath)
         {
            DotNetCallbackArgs args = new DotNetCallbackArgs();
            args.AddParam(new DotNetCallbackArgsParamString("CreateSnapshot", snapshotPath));
            handler(view_, args);
            // Success means only that the subscriber set args.Handled.
            return args.Handled;
         }
         public bool SetCamera(Point3DF position, Point3DF direction, Point3DF upVec, double fovOrScale, bool ortho)
         {
            DotNetCallbackArgs args = new DotNetCallbackArgs();
            args.AddParam(new DotNetCallbackArgsParamString("SetCamera", ""));
            args.AddParam(new DotNetCallbackArgsParamRPT3("CameraPosition", position));
            args.AddParam(new DotNetCallbackArgsParamRPT3("CameraDirection", direction));
            args.AddParam(new DotNetCallbackArgsParamRPT3("CameraUpVec", upVec));
            args.AddParam(new DotNetCallbackArgsParamReal("CameraFovOrScale", fovOrScale));
            args.AddParam(new DotNetCallbackArgsParamBool("CameraOrtho", ortho));
            handler(view_, args);
            return args.Handled;
         }
         public bool GetCamera(out Point3DF position, out Point3DF direction, out Point3DF upVec, out double fovOrScale, out bool ortho)
         {
            DotNetCallbackArgs args = new DotNetCallbackArgs();
            args.AddParam(new DotNetCallbackArgsParamString("GetCamera", ""));
            handler(view_, args);
            DotNetCallbackArgsParamRPT3 positionParam = args.GetRPT3ParamByName("CameraPosition");
            DotNetCallbackArgsParamRPT3 directionParam = args.GetRPT3ParamByName("CameraDirection");
            DotNetCallbackArgsParamRPT3 upVecParam = args.GetRPT3ParamByName("CameraUpVec");
            DotNetCallbackArgsParamReal fovOrScaleParam = args.GetRealParamByName("CameraFovOrScale");
            DotNetCallbackArgsParamBool orthoParam = args.GetBoolParamByName("CameraOrtho");
            // If any of the five results is missing, all outputs fall back to zero vectors, a
            // value of 1.0 and perspective. The return is still args.Handled, so a handled call
            // can report true with these defaults.
            if (positionParam == null || directionParam == null || upVecParam == null || fovOrScaleParam == null || orthoParam == null)
            {
                position = new Point3DF(0, 0, 0);
                direction = new Point3DF(0, 0, 0);
                upVec = new Point3DF(0, 0, 0);
                fovOrScale = 1.0;
                ortho = false;
            }
            else
            {
                position = positionParam.Value;
                direction = directionParam.Value;
                upVec = upVecParam.Value;
                fovOrScale = fovOrScaleParam.Value;
                ortho = orthoParam.Value;
            }
            return args.Handled;
         }
         public bool ShowAll()
         {
            DotNetCallbackArgs args = new DotNetCallbackArgs();
            args.AddParam(new DotNetCallbackArgsParamString("ShowAll", ""));
            handler(view_, args);
            return args.Handled;
         }
         public bool SetComponents(List<string> visible, List<string> selected)
         {
            DotNetCallbackArgs args = new DotNetCallbackArgs();
            args.AddParam(new DotNetCallbackArgsParamString("SetComponents", ""));
            args.AddParam(new DotNetCallbackArgsParamStringList("visible", visible));
            args.AddParam(new DotNetCallbackArgsParamStringList("selected", selected));
            handler(view_, args);
            return args.Handled;
         }
         public bool GetComponents(out List<string> visible, out List<string> selected, bool linkVisible, bool linkSelected)
         {
            DotNetCallbackArgs args = new DotNetCallbackArgs();
            args.AddParam(new DotNetCallbackArgsParamString("GetComponents", ""));
            args.AddParam(new DotNetCallbackArgsParamBool("linkVisible", linkVisible));
            args.AddParam(new DotNetCallbackArgsParamBool("linkSelected", linkSelected));
            handler(view_, args);
            // Both lists must come back; if only one does, both outputs are empty.
            DotNetCallbackArgsParamStringList visibleParam = args.GetStringListParamByName("visible");
            DotNetCallbackArgsParamStringList selectedParam = args.GetStringListParamByName("selected");

            // create the lists if we did not receive anything
            if (visibleParam != null && selectedParam != null)
            {
                visible = visibleParam.Value;
                selected = selectedParam.Value;
            }
            else
            {
                visible = new List<string>();
                selected = new List<string>();
            }
            // True only when the call was handled and at least one list is non-empty: 0 visible
            // and 2 selected gives true, while 0 and 0 gives false.
            return args.Handled && (visible.Count > 0 || selected.Count > 0);
         }
         public bool SelectComponent(string ifcGuid)
         {
            DotNetCallbackArgs args = new DotNetCallbackArgs();
            args.AddParam(new DotNetCallbackArgsParamString("SelectComponent", ifcGuid));
            handler(view_, args);
            return args.Handled;
         }
         public bool CreateComponentCache(List<string> ifcGuids)
         {
            // Clearing first means a reply without a ComponentCache leaves an empty cache rather
            // than the previous one. A reply that does carry one replaces the dictionary object
            // with the returned one. The result requires both Handled and at least one entry.
            componentCache_.Clear();
            DotNetCallbackArgs args = new DotNetCallbackArgs();
            args.AddParam(new DotNetCallbackArgsParamString("CreateComponentCache", ""));
            args.AddParam(new DotNetCallbackArgsParamStringList("Components", ifcGuids));
            handler(view_, args);
            DotNetCallbackArgsParamStringDictionary componentCacheParam = args.GetStringMapParamByName("ComponentCache");
            if (componentCacheParam != null)
            {
               componentCache_ = componentCacheParam.Value;
            }
            return args.Handled && componentCache_.Count > 0;
         }
         public string GetComponentIfcType(string ifcGuid)
         {
            // Unknown GUIDs yield an empty string, which includes every GUID before the first
            // cache that returns entries.
            if (componentCache_.TryGetValue(ifcGuid, out string ifcType) == true)
               return ifcType;
            return "";
         }

         /// <summary>
         /// The event is raised without a null check, so a subscriber must be attached before any
         /// command method runs.
         /// </summary>
         public event DotNetCallbackEventHandler handler;
         private Dictionary<string, string> componentCache_;
         private JaltaTraView view_;
    }
    public partial class JaltaTraView : FormMgrBase
    {
        public JaltaTraView(JaltaTraInterface model)
        {
            // InitializeComponent creates dlgJaltaTra, so it must run before the dialog's
            // Initialize call.
            InitializeComponent();
            dlgJaltaTra.Initialize();
            // Replaces the designer title with translated text (group 0, id 11835), with "JaltaTra
            // Plugin" as the fallback.
            Text = TrtMsg.Get((TrtMsg.Group)0, 11835, "JaltaTra Plugin");
            model_ = model;
            // Registers this form as the sender for all later host commands; a view constructed
            // later replaces it.
            model_.SetView(this);
        }

        private void JaltaTraView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // SaveOnExit returning false cancels the close and keeps the form open.
            if (dlgJaltaTra.SaveOnExit(true) == false)
            {
                e.Cancel = true;
                return;
            }
        }
        private JaltaTraInterface model_;
    }
}
