// Stand-in for the CAD program's SDK (CutilDotNet): the point type, the named and typed parameters
// of a request raised to the CAD program, and the translations. Only what the plug-in calls.
using System.Collections.Generic;
using System.Linq;

namespace CutilDotNet.Types
{
    public struct Point3DF
    {
        public double X;
        public double Y;
        public double Z;
        public Point3DF(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
namespace CutilDotNet.Util
{
    using CutilDotNet.Types;

    public delegate void DotNetCallbackEventHandler(object sender, DotNetCallbackArgs args);

    /// <summary>
    /// One request: its parameters in the order they were added, and whether it was answered.
    /// </summary>
    public class DotNetCallbackArgs
    {
        public void AddParam(DotNetCallbackArgsParam param)
        {
            Params.Add(param);
        }
        public DotNetCallbackArgsParamRPT3 GetRPT3ParamByName(string name) { return GetParamByName<DotNetCallbackArgsParamRPT3>(name); }
        public DotNetCallbackArgsParamReal GetRealParamByName(string name) { return GetParamByName<DotNetCallbackArgsParamReal>(name); }
        public DotNetCallbackArgsParamBool GetBoolParamByName(string name) { return GetParamByName<DotNetCallbackArgsParamBool>(name); }
        public DotNetCallbackArgsParamStringList GetStringListParamByName(string name) { return GetParamByName<DotNetCallbackArgsParamStringList>(name); }
        public DotNetCallbackArgsParamStringDictionary GetStringMapParamByName(string name) { return GetParamByName<DotNetCallbackArgsParamStringDictionary>(name); }

        // The first parameter of that type and name, or null when there is none.
        private T GetParamByName<T>(string name) where T : DotNetCallbackArgsParam
        {
            return Params.OfType<T>().FirstOrDefault(param => param.Name == name);
        }

        public bool                          Handled;
        public List<DotNetCallbackArgsParam> Params = new List<DotNetCallbackArgsParam>();
    }
    public abstract class DotNetCallbackArgsParam
    {
        public string Name;
    }
    public abstract class DotNetCallbackArgsParam<T> : DotNetCallbackArgsParam
    {
        protected DotNetCallbackArgsParam(string name, T value)
        {
            Name = name;
            Value = value;
        }
        public T Value;
    }
    public class DotNetCallbackArgsParamString : DotNetCallbackArgsParam<string>
    {
        public DotNetCallbackArgsParamString(string name, string value) : base(name, value) { }
    }
    public class DotNetCallbackArgsParamRPT3 : DotNetCallbackArgsParam<Point3DF>
    {
        public DotNetCallbackArgsParamRPT3(string name, Point3DF value) : base(name, value) { }
    }
    public class DotNetCallbackArgsParamReal : DotNetCallbackArgsParam<double>
    {
        public DotNetCallbackArgsParamReal(string name, double value) : base(name, value) { }
    }
    public class DotNetCallbackArgsParamBool : DotNetCallbackArgsParam<bool>
    {
        public DotNetCallbackArgsParamBool(string name, bool value) : base(name, value) { }
    }
    public class DotNetCallbackArgsParamStringList : DotNetCallbackArgsParam<List<string>>
    {
        public DotNetCallbackArgsParamStringList(string name, List<string> value) : base(name, value) { }
    }
    public class DotNetCallbackArgsParamStringDictionary : DotNetCallbackArgsParam<Dictionary<string, string>>
    {
        public DotNetCallbackArgsParamStringDictionary(string name, Dictionary<string, string> value) : base(name, value) { }
    }
}
namespace CutilDotNet.Translation
{
    /// <summary>
    /// Without the CAD program's translation tables every text is its fallback.
    /// </summary>
    public static class TrtMsg
    {
        public enum Group
        {
        }
        public static string Get(Group group, int id, string fallback)
        {
            return fallback;
        }
    }
}
