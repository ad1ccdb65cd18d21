// Stand-in for the CAD program that loads the plug-in: it starts the plug-in window and answers
// its requests from a small model read from a text file, one component a line: its IFC guid and
// its IFC type. The renderer is not rebuilt: a snapshot is a blank image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CutilDotNet.Types;
using CutilDotNet.Util;
using syroVo;

namespace CadProgram
{
    public class CadProgram
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new CadProgram(args[0]).view);
        }

        /// <summary>
        /// Reads the model, every component shown and none selected, answers the plug-in's requests
        /// and creates its window.
        /// </summary>
        public CadProgram(string modelFile)
        {
            foreach (string line in File.ReadAllLines(modelFile))
            {
                string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 2)
                    ifcTypes_[fields[0]] = fields[1];
            }
            shown_.UnionWith(ifcTypes_.Keys);
            JaltaTraInterface.Instance.handler += Answer;
            view = new JaltaTraView(JaltaTraInterface.Instance);
        }

        /// <summary>
        /// The first parameter names the request; the answer is added to the same args.
        /// </summary>
        public void Answer(object sender, DotNetCallbackArgs args)
        {
            DotNetCallbackArgsParamString request = (DotNetCallbackArgsParamString)args.Params[0];
            args.Handled = true;
            switch (request.Name)
            {
                case "CreateSnapshot":
                    try
                    {
                        using (Bitmap snapshot = new Bitmap(320, 240))
                            snapshot.Save(request.Value, ImageFormat.Png);
                    }
                    catch (Exception)
                    {
                        args.Handled = false;
                    }
                    break;
                case "SetCamera":
                    position_ = args.GetRPT3ParamByName("CameraPosition").Value;
                    direction_ = args.GetRPT3ParamByName("CameraDirection").Value;
                    upVec_ = args.GetRPT3ParamByName("CameraUpVec").Value;
                    fovOrScale_ = args.GetRealParamByName("CameraFovOrScale").Value;
                    ortho_ = args.GetBoolParamByName("CameraOrtho").Value;
                    break;
                case "GetCamera":
                    args.AddParam(new DotNetCallbackArgsParamRPT3("CameraPosition", position_));
                    args.AddParam(new DotNetCallbackArgsParamRPT3("CameraDirection", direction_));
                    args.AddParam(new DotNetCallbackArgsParamRPT3("CameraUpVec", upVec_));
                    args.AddParam(new DotNetCallbackArgsParamReal("CameraFovOrScale", fovOrScale_));
                    args.AddParam(new DotNetCallbackArgsParamBool("CameraOrtho", ortho_));
                    break;
                case "ShowAll":
                    shown_.UnionWith(ifcTypes_.Keys);
                    break;
                case "SetComponents":
                    List<string> selected = args.GetStringListParamByName("selected").Value;
                    shown_ = new HashSet<string>(args.GetStringListParamByName("visible").Value.Concat(selected));
                    selected_ = new HashSet<string>(selected);
                    break;
                case "GetComponents":
                    bool linkVisible = args.GetBoolParamByName("linkVisible").Value;
                    bool linkSelected = args.GetBoolParamByName("linkSelected").Value;
                    args.AddParam(new DotNetCallbackArgsParamStringList("visible", linkVisible ? shown_.ToList() : new List<string>()));
                    args.AddParam(new DotNetCallbackArgsParamStringList("selected", linkSelected ? selected_.ToList() : new List<string>()));
                    break;
                case "SelectComponent":
                    args.Handled = ifcTypes_.ContainsKey(request.Value);
                    if (args.Handled)
                        selected_ = new HashSet<string> { request.Value };
                    break;
                case "CreateComponentCache":
                    Dictionary<string, string> cache = new Dictionary<string, string>();
                    foreach (string ifcGuid in args.GetStringListParamByName("Components").Value.Where(ifcTypes_.ContainsKey))
                        cache[ifcGuid] = ifcTypes_[ifcGuid];
                    args.AddParam(new DotNetCallbackArgsParamStringDictionary("ComponentCache", cache));
                    break;
                default:
                    args.Handled = false;
                    break;
            }
        }

        public readonly JaltaTraView       view;
        private Dictionary<string, string> ifcTypes_   = new Dictionary<string, string>();
        private HashSet<string>            shown_      = new HashSet<string>();
        private HashSet<string>            selected_   = new HashSet<string>();
        private Point3DF                   position_   = new Point3DF(0, -10, 0);
        private Point3DF                   direction_  = new Point3DF(0, 1, 0);
        private Point3DF                   upVec_      = new Point3DF(0, 0, 1);
        private double                     fovOrScale_ = 60.0;
        private bool                       ortho_      = false;
    }
}
