/*
 * Declares COM interfaces and enums with which .NET code drives Excel through its automation
 * server: ranges, cell borders, sheet collections and workbooks. Each interface carries Excel's
 * GUID and a TypeIdentifier, so the runtime treats it as equivalent to any other interface with
 * the same identity, and objects returned by Excel can be cast to it. Members carry the dispatch
 * ids Excel assigns, which calls through IDispatch use to find the member. Workbooks.Add yields a
 * workbook, _Workbook.Sheets gives its sheets, and a Range's Borders indexer selects a single
 * Border whose LineStyle is set from an XlLineStyle value.
 */
namespace Microsoft.Office.Interop.Excel {
    
    
    /// <summary>
    /// Range is IDispatch-only, so every call is routed by dispatch id. The DispId values below
    /// must match Excel's, or the call reaches a different member.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("00020846-0000-0000-C000-000000000046")]
    public interface Range : System.Collections.IEnumerable {
        /// <summary>
        /// Dispatch id 435 returns the Borders collection of the whole range as a COM interface
        /// pointer.
        /// </summary>
        Borders Borders {
            [System.Runtime.InteropServices.DispIdAttribute(435)]
            [System.Runtime.InteropServices.PreserveSigAttribute()]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Dispatch id 0 is the default member, so range[row, column] reaches it. Both indexes are
        /// optional VARIANTs, and an omitted one is sent as Type.Missing.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerNameAttribute("_Default")]
        object this[[System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object RowIndex, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ColumnIndex] {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(0)))]
            [System.Runtime.InteropServices.PreserveSigAttribute()]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(0)))]
            [System.Runtime.InteropServices.PreserveSigAttribute()]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.Optional()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// get_Value and set_Value share dispatch id 6 because they are the read and write forms of
        /// one parameterized property. SpecialName marks them as its accessors.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
        [System.Runtime.InteropServices.PreserveSigAttribute()]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        object get_Value([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object RangeValueDataType);
        
        /// <summary>
        /// The optional RangeValueDataType comes first and the new value second, which is the order
        /// the dispatch call expects.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
        [System.Runtime.InteropServices.PreserveSigAttribute()]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_Value([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object RangeValueDataType, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object value);
    }
    
    /// <summary>
    /// Border is a single edge or line of a range, reached through the Borders indexer.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("00020854-0000-0000-C000-000000000046")]
    public interface Border {
        /// <summary>
        /// LineStyle is typed as object and marshaled as a VARIANT, so it accepts an XlLineStyle
        /// member or its integer. Dispatch id 119 serves both get and set.
        /// </summary>
        object LineStyle {
            [System.Runtime.InteropServices.DispIdAttribute(119)]
            [System.Runtime.InteropServices.PreserveSigAttribute()]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(119)]
            [System.Runtime.InteropServices.PreserveSigAttribute()]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
    }
    
    /// <summary>
    /// Borders stands for all border lines of a range together and is enumerable.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("00020855-0000-0000-C000-000000000046")]
    public interface Borders : System.Collections.IEnumerable {
        /// <summary>
        /// Color is set on the collection and so applies to every border line at once. Dispatch id
        /// 99 serves both get and set.
        /// </summary>
        object Color {
            [System.Runtime.InteropServices.DispIdAttribute(99)]
            [System.Runtime.InteropServices.PreserveSigAttribute()]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(99)]
            [System.Runtime.InteropServices.PreserveSigAttribute()]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Indexing with an XlBordersIndex value picks one line; for example, xlEdgeBottom (9)
        /// returns the bottom edge as a Border.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerNameAttribute("_Default")]
        Border this[[System.Runtime.InteropServices.In()] XlBordersIndex Index] {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(0)))]
            [System.Runtime.InteropServices.PreserveSigAttribute()]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
    
    /// <summary>
    /// The enum's TypeIdentifier gives a scope GUID and a full type name, so the enum is treated as
    /// the same type as Excel's enum of that name.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlBordersIndex")]
    public enum XlBordersIndex {
        
        /// <summary>
        /// The values are sent to Excel unchanged, so each must equal Excel's own constant. Edges
        /// run 7–10, inside lines are 11 and 12, and diagonals are 5 and 6.
        /// </summary>
        xlInsideHorizontal = 12,
        
        xlInsideVertical = 11,
        
        xlDiagonalDown = 5,
        
        xlDiagonalUp = 6,
        
        xlEdgeBottom = 9,
        
        xlEdgeLeft = 7,
        
        xlEdgeRight = 10,
        
        xlEdgeTop = 8,
    }
    
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlLineStyle")]
    public enum XlLineStyle {
        
        xlContinuous = 1,
        
        xlDash = -4115,
        
        xlDashDot = 4,
        
        xlDashDotDot = 5,
        
        xlDot = -4118,
        
        xlDouble = -4119,
        
        xlSlantDashDot = 13,
        
        /// <summary>
        /// Assigning xlLineStyleNone to Border.LineStyle removes that line.
        /// </summary>
        xlLineStyleNone = -4142,
    }
    
    /// <summary>
    /// Sheets has no InterfaceType attribute, so the runtime default applies instead of the
    /// IDispatch-only mode used above.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("000208D7-0000-0000-C000-000000000046")]
    public interface Sheets : System.Collections.IEnumerable {
        /// <summary>
        /// The index is a VARIANT, so the caller may pass a number or another value Excel accepts.
        /// The result comes back as an IDispatch object that the caller casts to the interface it
        /// needs.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerNameAttribute("_Default")]
        object this[[System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index] {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(0)))]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
    }
    
    /// <summary>
    /// DefaultMember names _Default as the member used when the collection itself is indexed.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("000208DB-0000-0000-C000-000000000046")]
    [System.Reflection.DefaultMemberAttribute("_Default")]
    public interface Workbooks : System.Collections.IEnumerable {
        /// <summary>
        /// LCIDConversion(1) makes the marshaler insert a locale id as the second unmanaged
        /// argument, after Template, filled from the calling thread's culture. Omitting Template
        /// sends Type.Missing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(181)]
        [System.Runtime.InteropServices.LCIDConversionAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Workbook Add([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Template);
    }
    
    /// <summary>
    /// _Workbook is the workbook interface through which a workbook is closed, saved and its sheets
    /// reached.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("000208DA-0000-0000-C000-000000000046")]
    public interface _Workbook {
        /// <summary>
        /// All three arguments are optional VARIANTs, and the marshaler adds the locale id after
        /// them as the fourth unmanaged argument.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(277)]
        [System.Runtime.InteropServices.LCIDConversionAttribute(3)]
        void Close([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object SaveChanges, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Filename, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object RouteWorkbook);
        
        /// <summary>
        /// Dispatch id 485 returns the workbook's sheets as a Sheets interface, which is the way to
        /// reach a worksheet after Workbooks.Add.
        /// </summary>
        Sheets Sheets {
            [System.Runtime.InteropServices.DispIdAttribute(485)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Every parameter except AccessMode is an optional VARIANT, so callers pass only Filename
        /// and any others they need. AccessMode is typed and defaults to xlNoChange. The locale id
        /// goes after the twelve listed arguments.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1925)]
        [System.Runtime.InteropServices.LCIDConversionAttribute(12)]
        void SaveAs([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Filename, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object FileFormat, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Password, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object WriteResPassword, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ReadOnlyRecommended, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object CreateBackup, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(XlSaveAsAccessMode.xlNoChange)] XlSaveAsAccessMode AccessMode, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ConflictResolution, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object AddToMru, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object TextCodepage, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object TextVisualLayout, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Local);
    }
    
    /// <summary>
    /// XlSaveAsAccessMode supplies the AccessMode argument of SaveAs.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlSaveAsAccessMode")]
    public enum XlSaveAsAccessMode {
        
        xlExclusive = 3,
        
        /// <summary>
        /// xlNoChange is the value SaveAs receives when AccessMode is left out.
        /// </summary>
        xlNoChange = 1,
        
        xlShared = 2,
    }
}
