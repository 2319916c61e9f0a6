/// <summary>
/// Value type handled only through raw pointers by its static helper, so callers need an unsafe
/// context.
/// </summary>
internal struct NativeValue
{
    /// <summary>
    /// Both pointers are passed on unchanged, with no null check and no bounds check here. Callers
    /// must pass pointers to live NativeValue instances, pinned if they sit in managed memory, for
    /// the whole call.
    /// </summary>
    public static unsafe void Transfer(NativeValue* target, NativeValue* source)
    {
        // The argument order, target first and source second, is kept as Transfer received it.
        // Swapping the arguments would reverse the direction of the call.
        Module1.Transfer(target, source);
    }
}

/// <summary>
/// Pointer-based helper type with the same target-then-source signature as NativeValue.Transfer.
/// </summary>
internal struct NativeSlot
{
    /// <summary>
    /// The pointer rules are the same as for NativeValue.Transfer: each argument must address a
    /// live NativeSlot for the duration of the call.
    /// </summary>
    public static unsafe void Assign(NativeSlot* target, NativeSlot* source)
    {
    }
}

/// <summary>
/// Pointer-based helper type with the same target-then-source signature as NativeValue.Transfer.
/// </summary>
internal struct NativeSpan
{
    /// <summary>
    /// Each argument must address a live NativeSpan for the duration of the call. The body never
    /// reads either pointer.
    /// </summary>
    public static unsafe void Copy(NativeSpan* target, NativeSpan* source)
    {
    }
}

/// <summary>
/// Pointer-based helper type with the same target-then-source signature as NativeValue.Transfer.
/// </summary>
internal struct NativeCell
{
    /// <summary>
    /// Each argument must address a live NativeCell for the duration of the call. The body never
    /// reads either pointer.
    /// </summary>
    public static unsafe void Exchange(NativeCell* target, NativeCell* source)
    {
    }
}

/// <summary>
/// Values rise with importance, so ordering comparisons on the underlying int, such as High &gt;
/// Low, rank priorities directly. Renumbering any member would change every such comparison.
/// </summary>
internal enum Priority
{
    /// <summary>
    /// High is the largest value, so it wins any "greater than" comparison. A new level above it
    /// needs a value of 4 or more.
    /// </summary>
    High = 3,
    Medium = 2,
    Low = 1,
    /// <summary>
    /// None is 0, which makes it the value of default(Priority) and of any unset Priority field.
    /// Giving another member 0, or moving None off 0, would change what an uninitialised priority
    /// means.
    /// </summary>
    None = 0,
}
namespace Pribevio.BarcodeGenerator
{
    /// <summary>
    /// Symbology for barcodes.
    /// </summary>
    public enum EBarcodeSymbology
    {
        /// <summary>
        /// UnknowSymbology  - none selected.
        /// </summary>
        UnknowSymbology = 0,
        /// <summary>
        /// Code 39.
        /// </summary>
        Code39 = 2,
        /// <summary>
        /// Code 128.
        /// </summary>
        Code128 = 3,
        /// <summary>
        /// Code 93.
        /// </summary>
        Code93 = 7,
        /// <summary>
        /// Smallest one-dimensional symbol.
        /// </summary>
        Smallest1D = 100
    }

    /// <summary>
    /// Barcode data compression.
    /// </summary>
    public enum EBcCompression
    {
        /// <summary>
        /// No compression.
        /// </summary>
        ComprNone = 0,
        /// <summary>
        /// Compression type 1.
        /// </summary>
        ComprType1 = 1,
        /// <summary>
        /// Compress to the smallest symbol.
        /// </summary>
        ComprSmallestSymbol = 2
    }

    /// <summary>
    /// Data Matrix symbol size.
    /// </summary>
    public enum EDmSize
    {
        /// <summary>
        /// Symbol size is 10x10 cells.
        /// </summary>
        Dm10x10 = 0,
        /// <summary>
        /// Symbol size is 12x12 cells.
        /// </summary>
        Dm12x12 = 1,
        /// <summary>
        /// Symbol size is 14x14 cells.
        /// </summary>
        Dm14x14 = 2,
        /// <summary>
        /// Symbol size is 16x16 cells.
        /// </summary>
        Dm16x16 = 3,
        /// <summary>
        /// Symbol size is 18x18 cells.
        /// </summary>
        Dm18x18 = 4,
        /// <summary>
        /// Symbol size is 20x20 cells.
        /// </summary>
        Dm20x20 = 5,
        /// <summary>
        /// Symbol size is 22x22 cells.
        /// </summary>
        Dm22x22 = 6,
        /// <summary>
        /// Symbol size is 24x24 cells.
        /// </summary>
        Dm24x24 = 7,
        /// <summary>
        /// Symbol size is 26x26 cells.
        /// </summary>
        Dm26x26 = 8,
        /// <summary>
        /// Symbol size is 32x32 cells.
        /// </summary>
        Dm32x32 = 9,
        /// <summary>
        /// Symbol size is 36x36 cells.
        /// </summary>
        Dm36x36 = 10,
        /// <summary>
        /// Symbol size is 40x40 cells.
        /// </summary>
        Dm40x40 = 11,
        /// <summary>
        /// Symbol size is 44x44 cells.
        /// </summary>
        Dm44x44 = 12,
        /// <summary>
        /// Symbol size is 48x48 cells.
        /// </summary>
        Dm48x48 = 13,
        /// <summary>
        /// Symbol size is 52x52 cells.
        /// </summary>
        Dm52x52 = 14,
        /// <summary>
        /// Symbol size is 64x64 cells.
        /// </summary>
        Dm64x64 = 15,
        /// <summary>
        /// Symbol size is 72x72 cells.
        /// </summary>
        Dm72x72 = 16,
        /// <summary>
        /// Symbol size is 80x80 cells.
        /// </summary>
        Dm80x80 = 17,
        /// <summary>
        /// Symbol size is 88x88 cells.
        /// </summary>
        Dm88x88 = 18,
        /// <summary>
        /// Symbol size is 96x96 cells.
        /// </summary>
        Dm96x96 = 19,
        /// <summary>
        /// Symbol size is 104x104 cells.
        /// </summary>
        Dm104x104 = 20,
        /// <summary>
        /// Symbol size is 120x120 cells.
        /// </summary>
        Dm120x120 = 21,
        /// <summary>
        /// Symbol size is 132x132 cells.
        /// </summary>
        Dm132x132 = 22,
        /// <summary>
        /// Symbol size is 144x144 cells.
        /// </summary>
        Dm144x144 = 23,
        /// <summary>
        /// Symbol size is 8x18 cells.
        /// </summary>
        Dm8x18 = 24,
        /// <summary>
        /// Symbol size is 8x32 cells.
        /// </summary>
        Dm8x32 = 25,
        /// <summary>
        /// Symbol size is 12x26 cells.
        /// </summary>
        Dm12x26 = 26,
        /// <summary>
        /// Symbol size is 12x36 cells.
        /// </summary>
        Dm12x36 = 27,
        /// <summary>
        /// Symbol size is 16x36 cells.
        /// </summary>
        Dm16x36 = 28,
        /// <summary>
        /// Symbol size is 16x48 cells.
        /// </summary>
        Dm16x48 = 29,
    };

    /// <summary>
    /// Data Matrix symbol size mode.
    /// </summary>
    public enum EDmSizeMode
    {
        /// <summary>
        /// One symbol of minimal size.
        /// </summary>
        OneSymMinSize = 1,
        /// <summary>
        /// One symbol of fixed size.
        /// </summary>
        OneSymFixedSize = 0
    };

    /// <summary>
    /// Options for information about barcode size and capacity.
    /// </summary>
    public enum EInfoMode
    {
        /// <summary>
        /// Units to measure sizes are pixels.
        /// </summary>
        SizeInPixels = 1,
        /// <summary>
        /// Units to measure sizes are mils (1 mil = 1/1000 inch).
        /// </summary>
        SizeInMils = 0,
        /// <summary>
        /// Maximal capacity for repeated symbols.
        /// </summary>
        MaxCapacityRepeat = 1 << 14,
        /// <summary>
        /// Maximal capacity for random symbols.
        /// </summary>
        MaxCapacityRandom = 1 << 13
    };

    /// <summary>
    /// Portable Data File barcode (PDF417) size mode.
    /// </summary>
    public enum EPdfSizeMode
    {
        /// <summary>
        /// The number of rows is fixed.
        /// </summary>
        FixedRows = 0,
        /// <summary>
        /// The number of columns is fixed.
        /// </summary>
        FixedCols = 1,
        /// <summary>
        /// The numbers of rows and columns are fixed.
        /// </summary>
        FixedRowsAndCols = 2
    };

    /// <summary>
    /// Position of human-readable text relative to barcode symbols.
    /// </summary>
    public enum EPositionMode
    {
        /// <summary>
        /// Tight placement.
        /// </summary>
        Tight = 0,
        /// <summary>
        /// Top-left relative to barcode symbols.
        /// </summary>
        TopLeft = 1,
        /// <summary>
        /// Top-center relative to barcode symbols.
        /// </summary>
        TopCenter = 3,
        /// <summary>
        /// Top-right relative to barcode symbols.
        /// </summary>
        TopRight = 2,
        /// <summary>
        /// Bottom-left relative to barcode symbols.
        /// </summary>
        BottomLeft = 4,
        /// <summary>
        /// Bottom-center relative to barcode symbols.
        /// </summary>
        BottomCenter = 6,
        /// <summary>
        /// Bottom-right relative to barcode symbols.
        /// </summary>
        BottomRight = 5,
        /// <summary>
        /// Left-center relative to barcode symbols.
        /// </summary>
        LeftCenter = 7,
        /// <summary>
        /// Right-center relative to barcode symbols.
        /// </summary>
        RightCenter = 8,
        /// <summary>
        /// Center of barcode symbols.
        /// </summary>
        Center = 9
    };

    /// <summary>
    /// Barcode printing precompensation.
    /// </summary>
    public enum EPrintPrecomp
    {
        /// <summary>
        /// Lightest picture.
        /// </summary>
        Lightest = -3,
        /// <summary>
        /// Lighter picture.
        /// </summary>
        Lighter = -2,
        /// <summary>
        /// Light picture.
        /// </summary>
        Light = -1,
        /// <summary>
        /// No precompensation.
        /// </summary>
        None = 0,
        /// <summary>
        /// Dark picture.
        /// </summary>
        Dark = +1,
        /// <summary>
        /// Darker picture.
        /// </summary>
        Darker = +2,
        /// <summary>
        /// Darkest picture.
        /// </summary>
        Darkest = +3
    };

    /// <summary>
    /// Printer type identifier.
    /// </summary>
    public enum EPrinterType : int
    {
        /// <summary>
        /// Unknown printer type.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// PDF printer.
        /// </summary>
        PrinterPdf = 1,
        /// <summary>
        /// Direct printing.
        /// </summary>
        Direct = 2,
        /// <summary>
        /// 150-dpi printer.
        /// </summary>
        Printer150Dpi = 150,
        /// <summary>
        /// 200-dpi printer.
        /// </summary>
        Printer200Dpi = 200,
        /// <summary>
        /// 300-dpi printer.
        /// </summary>
        Printer300Dpi = 300,
        /// <summary>
        /// 600-dpi printer.
        /// </summary>
        Printer600Dpi = 600,
        /// <summary>
        /// 1200-dpi printer.
        /// </summary>
        Printer1200Dpi = 1200
    }

    /// <summary>
    /// Scanning.
    /// </summary>
    public enum EScannerType : int
    {
        /// <summary>
        /// The scanner type is unknown.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Gray-Scale scanning.
        /// </summary>
        ColorGS = 1,
        /// <summary>
        /// Black and white (monochrome) scanning.
        /// </summary>
        BW = 2,
        /// <summary>
        /// Fax Standard
        /// </summary>
        FaxStd = 3
    }
}
