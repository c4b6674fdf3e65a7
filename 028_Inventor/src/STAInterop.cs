/*
 * Bridges an Intent host and Inventor on the managed side. GLOBALS holds document-state flags and
 * a length conversion factor. InitDocumentSettings sets that factor, and UserLength and
 * ModelLength then read it. Until InitDocumentSettings has run on a non-null document, the factor
 * is 0: ModelLength returns 0 and UserLength yields infinity or NaN. CUtils wraps file checks,
 * parameter access, drawing-view hit tests and value marshalling. CPartParameters is a name-keyed
 * parameter map with copy and equality, and NativeObjectSearchScope records whether a search
 * covers the model, the flat pattern or both.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Intent;
using Microsoft.VisualC;
using Inventor;

internal static class GLOBALS
{
    public static bool g_bCreatingDocument = false;
    public static bool g_bClosingDocument = false;
    public static bool g_bFirstTimeRender = false;
    /// <summary>
    /// Centimetres per one project linear unit; for inches ConvertUnits(1, "in", "cm") gives 2.54.
    /// </summary>
    static double g_userToModelLengthConversionFactor;

    public static string AppStudioGuid()
    {
       return "{F3D38928-74D1-4814-8C24-A74CE8F3B2E3}";
    }
    public static void InitDocumentSettings(Inventor.Document pDoc)
    {
        // A null document leaves the previous factor in place.
        if (pDoc != null)
        {
            Inventor.UnitsOfMeasure unitsOfMeasure = pDoc.UnitsOfMeasure;
            // The factor comes from the project's linear units, not from the document's own
            // default length units.
            g_userToModelLengthConversionFactor = unitsOfMeasure.ConvertUnits(
                1.0f,
                unitsOfMeasure.GetStringFromType((Inventor.UnitsTypeEnum)ProjectSettings.GetLinearUnits()),
                "cm");
            // The same factor is passed to FileInstanceManager, so the host and these helpers
            // convert lengths alike.
            Intent.Inventor.ivhostlib.FileInstanceManager.SetUnitsConversionFactor(g_userToModelLengthConversionFactor);
            // The as-cast gives null when the document is not an assembly.
            AssemblyUtils.CreateIntentDesignViewRep(pDoc as Inventor.AssemblyDocument, true);
        }

    }

    public static double UserLength(double modelLength)
    {
        // Model values are centimetres; with a factor of 2.54, 25.4 cm becomes 10 user units, and
        // ModelLength reverses this.
        return modelLength / g_userToModelLengthConversionFactor;
    }
    public static double ModelLength(double userLength)
    {
        return userLength * g_userToModelLengthConversionFactor;
    }
    public static Inventor.ApplicationAddIn FindInventorStudioAddin()
    {
        return Module1.FindAddin(AppStudioGuid());
    }
}

internal static partial class CUtils
{
    public static string GenerateGUIDString()
    {
        return GetGUIDString(Guid.NewGuid(), true);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool FileExists(string fileName)
    {
        return System.IO.File.Exists(fileName);

    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool FileIsReadOnly(string fileName)
    {
        // A file that does not exist is reported as not read-only.
        if (FileExists(fileName))
        {
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
            return fileInfo.IsReadOnly;
        }
        return false;
    }
    public static double GetParameterValue(Inventor.Parameter param)
    {
        // The unboxing cast throws InvalidCastException if Value does not hold a double.
        return (double)param.Value;
    }
    public static void SetParameterValue(Inventor.Parameter param, double value)
    {
        param.Value = value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool PointInView(Inventor.DrawingView pView, Inventor.Point pModelPt, double tolerance)
    {
        Inventor.DrawingView drawingView = pView;
        Inventor.Point pointModelSpace = pModelPt;
        // The model point is projected into the view's 2D sheet coordinates before the containment
        // test with the given tolerance.
        Inventor.Point2d pointDrawingSpace = (Inventor.Point2d)drawingView.ModelToDrawingViewSpace(pointModelSpace);
        return Autodesk.Intent.InventorUtils.DrawingDocumentUtil.PointInView(drawingView, pointDrawingSpace, tolerance);
    }

    public unsafe static Autodesk.Intent.Value Marshall(Value* value)
    {
        // The native value is first turned into a managed object, then wrapped as an Intent Value.
        object result = Autodesk.Intent.Kernel.Conversion.FromIntentValue(value);
        return Autodesk.Intent.Value.ValueFromObject(result);
    }

}
    /// <summary>
    /// Maps parameter names to parameters, so each name occurs at most once.
    /// </summary>
    [System.Reflection.DefaultMember("Item")]
    class CPartParameters : Dictionary<string, CPartParameter>
    {
        /// <summary>
        /// Adds the same entries under the same keys as the source.
        /// </summary>
        public CPartParameters(CPartParameters copyFrom)
        {
            foreach (string key in copyFrom.Keys)
            {
                Add(key, copyFrom[key]);
            }
        }
        public CPartParameters()
        {
        }
        public void op_Assign(CPartParameters copyFrom)
        {
            // Clearing first ensures that keys missing from the source do not survive the
            // assignment.
            this.Clear();
            foreach (string key in copyFrom.Keys)
            {
                this.Add(key, copyFrom[key]);
            }
        }
        /// <summary>
        /// A parameter whose name is already present replaces the old entry instead of throwing as
        /// Add would.
        /// </summary>
        public void AddParameter(CPartParameter param)
        {
            if (this.ContainsKey(param.GetName()))
            {
                this[param.GetName()] = param;
            }
            else
            {
                this.Add(param.GetName(), param);
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ParametersEqual(CPartParameters other)
        {
            // Equal counts, together with every name here being found in other, mean the two name
            // sets are identical.
            if (this.Count != other.Count)
            {
                return false;
            }
            else
            {
                foreach (CPartParameter param in this.Values)
                {
                    // This looks up the parameter by its name in the other set, so an equal
                    // parameter held in a different object still matches.
                    CPartParameter otherParm;
                    if (other.TryGetValue(param.GetName(), out otherParm))
                    {
                        // Values are compared by Module1.ParameterValuesEqual rather than by object identity.
                        if (!Module1.ParameterValuesEqual(param.GetValue(), otherParm.GetValue()))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Writes an indented header, then appends each parameter's own text at the same indent.
        /// </summary>
        string PrintInfo(int indent)
        {
            string str = "";

            str += new string(' ', indent);
            str += "  Parameters:\n";

            foreach (string paramName in this.Keys)
            {
                str += this[paramName].PrintInfo(indent);
            }

            return str;
        }
    }
    /// <summary>
    /// Tells a native-object search whether to look in the model, in the flat pattern, or in both.
    /// </summary>
    class NativeObjectSearchScope
    {
        bool _SearchModel;
        bool _SearchFP;

        public unsafe NativeObjectSearchScope(void* viewPart, void* p, ArgList *args, Value *rv, void* reserved)
        {
            string handle_string = Module1.getHandleFromPart(viewPart, p, args, rv, reserved);

            var drawingViewHandle = Autodesk.Intent.InventorUtils.IvHandleBase.GetHandle(handle_string) 
                as Autodesk.Intent.InventorUtils.IvxDrawingViewHandle;

            // A flat-pattern drawing view searches only the flat pattern, and any other view
            // searches only the model.
            if (drawingViewHandle.IsFlatPatternView)
            {
                _SearchModel = false;
                _SearchFP = true;
            }
            else
            {
                _SearchModel = true;
                _SearchFP = false;
            }
        }
        /// <summary>
        /// Both flags are taken as given, so both may be true or both false.
        /// </summary>
        public NativeObjectSearchScope(
            [MarshalAs(UnmanagedType.U1)] bool searchModel, 
            [MarshalAs(UnmanagedType.U1)] bool searchFlatPattern)
        {
            _SearchModel = searchModel;
            _SearchFP = searchFlatPattern;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SearchModel()
        { return _SearchModel; }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SearchFlatPattern()
        { return _SearchFP; }
    }
