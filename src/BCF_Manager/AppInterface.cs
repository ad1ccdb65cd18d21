/*
 * Defines the in-memory model of issues, viewpoints, cameras, clipping planes and components, plus
 * a static adapter that moves camera and component state between a ViewPoint and the host CAD
 * view. App_Interface turns each request into a call on the syroVo.JaltaTraInterface singleton.
 * SetView3D reads the current camera and linked components into a viewpoint, and ZoomTo3D pushes a
 * viewpoint's camera and components back. The component cache calls fill and query per-GUID IFC
 * types. Settings flags decide which components SetView3D links, and the static fields hold the
 * token, registry prefix, feature switches and the callbacks stored by the Set*Delegate methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CutilDotNet.Types;

namespace BCF_Manager
{
   /// <summary>
   /// Options read by SetView3D: linkNoObjects skips component capture entirely, linkVisibleObjects
   /// and linkSelectedObjects are passed to the host as link flags, and saveSelected both requests
   /// the selection and marks the captured selected components as selected.
   /// </summary>
   public class Settings
   {
      public bool showComponentColor;                          // show components color
      public UInt32 maxNumberOfComponents;                     // Maximum number of components per viewpoint
      public bool linkVisibleObjects;                          // Link to visible objects
      public bool linkSelectedObjects;                         // Link to selected objects
      public bool linkNoObjects;                               // Link to no objects
      public bool saveSelected;                                // Save selected objects as selected components
   }
   /// <summary>
   /// A label paired with an on/off flag; GetDictionariesDelegate fills dictionaries of these keyed
   /// by unsigned index.
   /// </summary>
   public class Entry
   {
      public string label = "";
      public bool active = true;
      public Entry(string label, bool active)
      {
         this.label = label;
         this.active = active;
      }
   }
   public class Comment
   {
      public ViewPoint viewPoint  = null;
      public string comment = "";
   }
   /// <summary>
   /// The unsigned index fields start at 0, whereas areaIndex, milestoneIndex, priorityIndex and
   /// visibilityIndex are signed and start at -1, so code reading them must handle a negative
   /// value.
   /// </summary>
   public class Issue
   {
        public string           title                   = "";
        public string           description             = "";
        public UInt32           typeIndex               = 0;
        public UInt32           statusIndex             = 0;
        public UInt32           assignedToIndex         = 0;
        public string           clashId                 = "";
        public List<UInt32>     labelIndexes            = new List<uint>();
        public List<Comment>    comments                = new List<Comment>();
        public int              areaIndex               = -1;
        public int              milestoneIndex          = -1;
        public int              priorityIndex           = -1;
        public int              visibilityIndex         = -1;
        public UInt32           customSelect1           = 0;
        public UInt32           customSelect2           = 0;
        public string           customText1             = "";
        public string           customText2             = "";
    }
   /// <summary>
   /// The two 3D camera fields have no initializer and so start null. ZoomTo3D uses null to tell
   /// which camera a viewpoint carries, trying the orthogonal one first, and SetView3D fills only
   /// the one matching the host's projection. SetView3D appends to components and never clears it.
   /// </summary>
   public class ViewPoint
   {
      public CameraPerspective   cameraPerspective;
      public CameraOrthogonal    cameraOrthogonal;
      public CameraDrawing       cameraDrawing        = null;
      public Image               snapShot             = null;
      public List<ClippingPlane> clippingPlanes       = new List<ClippingPlane>();
      public List<Component>     components           = new List<Component>();
   }
   public class CameraPerspective
   {
      public double              fieldOfView;
      public Vector3D            direction            = new Vector3D();
      public Vector3D            upVector             = new Vector3D();
      public Point3D             location             = new Point3D();
      public CameraPerspective()
      {
      }
      /// <summary>
      /// Stores the given objects by reference, so the camera shares them with the caller;
      /// SetView3D passes Point3DF values here, which the implicit conversions turn into fresh
      /// Point3D and Vector3D objects.
      /// </summary>
      public CameraPerspective(Point3D Location, Vector3D Direction, Vector3D UpVector, double FieldOfView)
      {
         location             = Location;
         direction            = Direction;
         upVector             = UpVector;
         fieldOfView          = FieldOfView;
      }
   }
   public class CameraOrthogonal
   {
      /// <summary>
      /// Filled from the host's fovOrScale value when the host reports an orthographic projection,
      /// the same value that holds the field of view for a perspective camera.
      /// </summary>
      public double              viewToWorldScale;
      public Vector3D            direction            = new Vector3D();
      public Vector3D            upVector             = new Vector3D();
      public Point3D             location             = new Point3D();
      public CameraOrthogonal()
      {
      }
      public CameraOrthogonal(Point3D Location, Vector3D Direction, Vector3D UpVector, double ViewToWorldScale)
      {
         location             = Location;
         direction            = Direction;
         upVector             = UpVector;
         viewToWorldScale     = ViewToWorldScale;
      }
   }
   public class CameraDrawing
   {
      public string              viewName             = "";
      public string              viewportClient       = "";
      public UInt32              viewType;
      public double              viewLeftTop_X;
      public double              viewLeftTop_Y;
      public double              viewRightBottom_X;
      public double              viewRightBottom_Y;
   }
   public class ClippingPlane
   {
      public Point3D             location             = new Point3D();
      public Vector3D            direction            = new Vector3D();
      public ClippingPlane()
      {
      }
      public ClippingPlane(Point3D Location, Vector3D Direction)
      {
         location             = Location;
         direction            = Direction;
      }
   }
   public class Point3D
   {
      public double              x;
      public double              y;
      public double              z;
      public Point3D()
      {
         x                    = 0.0;
         y                    = 0.0;
         z                    = 0.0;
      }
      public Point3D(double X, double Y, double Z)
      {
         x                    = X;
         y                    = Y;
         z                    = Z;
      }
      /// <summary>
      /// Both conversions copy the three coordinates into a new object, so later changes on one
      /// side do not reach the other.
      /// </summary>
      static public implicit operator Point3D(Point3DF point)
      {
         return new Point3D(point.X, point.Y, point.Z);
      }
      static public implicit operator Point3DF(Point3D point)
      {
         return new Point3DF(point.x, point.y, point.z);
      }
   }
   public class Vector3D
   {
      public double              x;
      public double              y;
      public double              z;
      public Vector3D()
      {
         x                    = 0.0;
         y                    = 0.0;
         z                    = 0.0;
      }
      public Vector3D(double X, double Y, double Z)
      {
         x                    = X;
         y                    = Y;
         z                    = Z;
      }
      /// <summary>
      /// Point3DF serves as the host's type for both points and vectors, so Vector3D converts to
      /// and from it by the same coordinate copy as Point3D.
      /// </summary>
      static public implicit operator Vector3D(Point3DF point)
      {
         return new Vector3D(point.X, point.Y, point.Z);
      }
      static public implicit operator Point3DF(Vector3D vector)
      {
         return new Point3DF(vector.x, vector.y, vector.z);
      }
   }
   /// <summary>
   /// The visibility and selection flags are independent. ZoomTo3D treats a selected component as
   /// selected even if visible is false, and it drops components that are neither selected nor
   /// visible.
   /// </summary>
   public class Component
   {
      public string              ifcGuid;
      public string              color;
      public bool                selected             = false;
      public bool                visible              = true;
      public Component()
      {
         ifcGuid              = "";
         color                = "";
         selected             = false;
         visible              = true;
      }
      public Component(string IfcGuid, string Color, bool Selected, bool Visible)
      {
         ifcGuid              = IfcGuid;
         color                = Color;
         selected             = Selected;
         visible              = Visible;
      }
   }
   public class App_Interface
   {
      public delegate void ShowZoomMessageDelegate();
      public delegate void AddZoomMessageDelegate(string message);
      public delegate string AddIssuesDelegate(List<Issue> issues);
      /// <summary>
      /// Each dictionary is passed by ref so the callback can assign new dictionaries to the
      /// caller's variables.
      /// </summary>
      public delegate string GetDictionariesDelegate(ref Dictionary<uint, Entry> statuses, ref Dictionary<uint, Entry> types, ref Dictionary<uint, Entry> priorities, ref Dictionary<uint, Entry> labels, ref Dictionary<uint, Entry> assignedTos, ref Dictionary<uint, Entry> areas, ref Dictionary<uint, Entry> milestones, ref Dictionary<uint, Entry> visibilities, ref Dictionary<uint, Entry> customselects1, ref Dictionary<uint, Entry> customselects2);
      /// <summary>
      /// Twelve flags are passed by ref so that one call can report every field;
      /// GetEnabledFieldsDelegate has the same shape.
      /// </summary>
      public delegate string GetMandatoryFieldsDelegate(ref bool bArea, ref bool bAssignedTo, ref bool bDeadLine, ref bool bDescription, ref bool bLabels, ref bool bMileStone, ref bool bPriority, ref bool bType, ref bool bCustomSelect1, ref bool bCustomSelect2, ref bool bCustomField1, ref bool bCustomField2);
      public delegate string GetEnabledFieldsDelegate(ref bool bArea, ref bool bAssignedTo, ref bool bDeadLine, ref bool bDescription, ref bool bLabels, ref bool bMileStone, ref bool bPriority, ref bool bType, ref bool bCustomSelect1, ref bool bCustomSelect2, ref bool bCustomField1, ref bool bCustomField2);

      /// <summary>
      /// Each setter replaces the stored callback, and passing null clears it.
      /// </summary>
      public static void SetShowZoomMessageDelegate(ShowZoomMessageDelegate showZoomMessageDelegate)
      {
         ShowZoomMessage = showZoomMessageDelegate;
      }
      public static void SetAddZoomMessageDelegate(AddZoomMessageDelegate addZoomMessageDelegate)
      {
         AddZoomMessage = addZoomMessageDelegate;
      }
      public static void SetAddIssuesDelegate(AddIssuesDelegate addIssuesDelegate)
      {
         AddIssues = addIssuesDelegate;
      }
      public static void SetGetDictionariesDelegate(GetDictionariesDelegate getDictionariesDelegate)
      {
         GetDictionaries = getDictionariesDelegate;
      }
      public static void SetGetMandatoryFieldsDelegate(GetMandatoryFieldsDelegate getMandatoryFieldsDelegate)
      {
         GetMandatoryFields = getMandatoryFieldsDelegate;
      }
      public static void SetGetEnabledFieldsDelegate(GetEnabledFieldsDelegate getEnabledFieldsDelegate)
      {
         GetEnabledFields = getEnabledFieldsDelegate;
      }

      public static string GetToken()
      {
         return developersToken;
      }

      public static string GetRegistryValuePrefix()
      {
         return developersRegValPrefix;
      }

      /// <summary>
      /// Returns the directory of the executing assembly with a backslash appended, so callers can
      /// append a file name directly; for example, an assembly at Plugins\App.dll yields Plugins\.
      /// </summary>
      public static string GetLanguageFilesPath()
      {
         string pathAndFile = Assembly.GetExecutingAssembly().Location;
         string FilePath = Path.GetDirectoryName(pathAndFile);
         FilePath += @"\";
         return FilePath;
      }
      public static string GetApplicationName()
      {
          return Application.ProductName;
      }
      /// <summary>
      /// The client id is the same string as the registry value prefix.
      /// </summary>
      public static string GetApplicationClientId()
      {
          return GetRegistryValuePrefix();
      }
      /// <summary>
      /// The result is whether the host handled the snapshot request; no file is checked here.
      /// </summary>
      public static bool CreateSnapshot(string snapshotPath)
      {
         return syroVo.JaltaTraInterface.Instance.CreateSnapshot(snapshotPath);
      }
      public static bool OkToSetView(ref string message, ref bool is2D, bool resetView = false)
      {
         return true;
      }
      public static void SetView2D(ViewPoint viewpoint, Settings settings)
      {
      }
      /// <summary>
      /// Captures the host's current camera into viewpoint, choosing CameraOrthogonal or
      /// CameraPerspective by the host's ortho flag. Unless linkNoObjects is set, it then appends
      /// linked components. The return value reflects only the camera query, so a failed or empty
      /// component query still returns true. Components are appended without clearing, so calling
      /// this twice on one viewpoint doubles them.
      /// </summary>
      public static bool SetView3D(ViewPoint viewpoint, Settings settings)
      {
         Point3DF location, direction, upVector;
         double fovOrScale;
         bool ortho;
         if (syroVo.JaltaTraInterface.Instance.GetCamera(out location, out direction, out upVector, out fovOrScale, out ortho) == true)
         {
            if (ortho == true)
               viewpoint.cameraOrthogonal = new CameraOrthogonal(location, direction, upVector, fovOrScale);
            else
               viewpoint.cameraPerspective = new CameraPerspective(location, direction, upVector, fovOrScale);
            // saveSelected also requests the selection, so selected GUIDs are captured even when
            // linkSelectedObjects is off.
            if (settings.linkNoObjects == false)
            {
               List<string> visible, selected;
               if (syroVo.JaltaTraInterface.Instance.GetComponents(out visible, out selected, settings.linkVisibleObjects, settings.linkSelectedObjects || settings.saveSelected) == true)
               {
                  // Visible GUIDs are stored as unselected. Selected GUIDs are stored as visible
                  // and are marked selected only when saveSelected is set, so with it off they
                  // become plain visible components. A GUID present in both lists is added twice.
                  foreach (string guid in visible)
                  {
                     viewpoint.components.Add(new Component(guid, "", Selected: false, Visible: true));
                  }
                  foreach (string guid in selected)
                  {
                     viewpoint.components.Add(new Component(guid, "", Selected: settings.saveSelected, Visible: true));
                  }
               }
            }

            return true;
         }
         else
         {
            return false;
         }
      }
      public static void ZoomTo2D(ViewPoint viewpoint, Settings settings)
      {
      }

      /// <summary>
      /// Pushes the stored camera to the host, preferring the orthogonal camera when both are set,
      /// and returns without any change when neither is set. With fullZoom, components are then
      /// applied, and an empty component list shows everything instead.
      /// </summary>
      public static void ZoomTo3D(ViewPoint viewpoint, Settings settings, bool fullZoom, bool controlKeyPressed = false)
      {
         Point3DF location, direction, upVector;
         double fovOrScale;
         bool ortho;
         if (viewpoint.cameraOrthogonal != null)
         {
            location = viewpoint.cameraOrthogonal.location;
            direction = viewpoint.cameraOrthogonal.direction;
            upVector = viewpoint.cameraOrthogonal.upVector;
            fovOrScale = viewpoint.cameraOrthogonal.viewToWorldScale;
            ortho = true;
         }
         else if (viewpoint.cameraPerspective != null)
         {
            location = viewpoint.cameraPerspective.location;
            direction = viewpoint.cameraPerspective.direction;
            upVector = viewpoint.cameraPerspective.upVector;
            fovOrScale = viewpoint.cameraPerspective.fieldOfView;
            ortho = false;
         }
         else
         {
            return;
         }
         syroVo.JaltaTraInterface.Instance.SetCamera(location, direction, upVector, fovOrScale, ortho);
         if (fullZoom == true)
         {
            if (viewpoint.components.Count > 0)
            {
               List<string> visible = new List<string>();
               List<string> selected = new List<string>();
               foreach (Component component in viewpoint.components)
               {
                  // Selection wins over visibility: a selected component goes only to the selected
                  // list, one that is only visible goes to visible, and one with both flags false
                  // is sent in neither. Example: A selected, B visible and C hidden sends visible
                  // [B] and selected [A].
                  if (component.selected == true)
                     selected.Add(component.ifcGuid);
                  else if (component.visible == true)
                     visible.Add(component.ifcGuid);
               }
               syroVo.JaltaTraInterface.Instance.SetComponents(visible, selected);
            }
            else
            {
               syroVo.JaltaTraInterface.Instance.ShowAll();
            }
         }
      }
      /// <summary>
      /// Sends every component GUID, duplicates included, to the host to build its GUID-to-IFC-type
      /// cache. An empty component list returns false without calling the host, which leaves any
      /// earlier cache in place.
      /// </summary>
      public static bool CreateComponentCache(ViewPoint viewpoint)
      {
         if (viewpoint.components.Count > 0)
         {
            List<string> ifcGuids = new List<string>();
            foreach (Component component in viewpoint.components)
            {
               ifcGuids.Add(component.ifcGuid);
            }
            return syroVo.JaltaTraInterface.Instance.CreateComponentCache(ifcGuids);
         }
         return false;
      }
      public static bool SelectComponent(string ifcGuid)
      {
         return syroVo.JaltaTraInterface.Instance.SelectComponent(ifcGuid);
      }
      /// <summary>
      /// Answers from the cache built by CreateComponentCache and returns an empty string for GUIDs
      /// not in it.
      /// </summary>
      public static string GetComponentIfcType(string ifcGuid)
      {
         return syroVo.JaltaTraInterface.Instance.GetComponentIfcType(ifcGuid);
      }
      public static void SetBoundingBox()
      {
      }
      public static void ImportIssues()
      {
      }

      /// <summary>
      /// Values returned by GetToken, GetRegistryValuePrefix and GetApplicationClientId.
      /// </summary>
      public static string developersToken = "<DEVELOPER_TOKEN>";
      public static string developersRegValPrefix = "PELVOLIN_";
      public static string languageFilePath = "";
      public static string importIssuesToolTip = "Import issues";
      public static bool hasModel = true;
      public static bool hasButtonBoundingBox = false;
      public static bool hasButtonQuickZoom = true;
      public static bool hasButtonToggleColor = false;
      public static bool hasButtonImportIssues = false;
      public static bool hasButtonMinMax = true;
      public static bool hasComponentsInViewpointOptionVisible = true;
      public static bool hasComponentsInViewpointOptionSelected = true;
      public static bool hasSaveSelectionAsSelectedComponentsOption = true;
      private static ShowZoomMessageDelegate ShowZoomMessage = null;
      private static AddZoomMessageDelegate AddZoomMessage = null;
      private static AddIssuesDelegate AddIssues = null;
      private static GetDictionariesDelegate GetDictionaries = null;
      private static GetMandatoryFieldsDelegate GetMandatoryFields = null;
      private static GetEnabledFieldsDelegate GetEnabledFields = null;
   }
}
