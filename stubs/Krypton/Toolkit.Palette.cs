// Stand-in for the Krypton toolkit, written from its callers in this project: look and palette settings, accepted and mostly ignored.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// Declares only the members of the Krypton look enums that the callers use, and gives palette
    /// objects that either hold settings or answer with system colours and the default font
    /// whatever style or state is asked.
    /// </summary>
    public enum PaletteMode { Global, Inherit }
    public enum PaletteState { Normal }
    public enum PaletteBackStyle
    {
        ControlAlternate, ControlClient, ControlCustom2, ControlRibbon, ControlToolTip, DockSideList, FormMain, GridBackLight,
        GroupCustom1, InputControlRibbon, InputControlStandalone, PanelAlternate, PanelClient, PanelCustom2, PanelStandalone
    }
    public enum PaletteBorderStyle { ControlClient, InputControlStandalone }
    public enum PaletteContentStyle { HeaderForm, LabelNormalControl }
    public enum PaletteDrawBorders { Inherit, None, Top, Left, Right }
    public enum PaletteRelativeAlign { Center, Far }
    public enum PaletteRelativeEdgeAlign { Inherit, Far }
    public enum PaletteTextTrim { EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum PaletteButtonStyle { BreadCrumb }
    public enum PaletteButtonOrientation { Inherit }
    public enum LabelStyle { NormalControl, AlternateControl, ItalicControl }
    public enum ButtonStyle { Standalone, InputControl, ListItem, Ribbon }
    public enum InputControlStyle { Standalone }
    public enum HeaderStyle { Primary, Secondary, DockInactive }
    public enum DataGridViewStyle { List }
    public enum GridStyle { List }
    public enum SeparatorStyle { LowProfile }
    public enum HeaderGroupCollapsedTarget { CollapsedToPrimary }
    public enum TabStyle { OneNote }

    /// <summary>Any look setting the callers make (colours, fonts, borders, padding); kept and not drawn.</summary>
    public class PaletteValues
    {
        PaletteValues back, border, content, shortText, longText, image, metrics, tab, header, dataCell, stateCommon;
        public PaletteValues StateCommon { get { return stateCommon ?? (stateCommon = new PaletteValues()); } }
        public PaletteValues Back { get { return back ?? (back = new PaletteValues()); } }
        public PaletteValues Border { get { return border ?? (border = new PaletteValues()); } }
        public PaletteValues Content { get { return content ?? (content = new PaletteValues()); } }
        public PaletteValues ShortText { get { return shortText ?? (shortText = new PaletteValues()); } }
        public PaletteValues LongText { get { return longText ?? (longText = new PaletteValues()); } }
        public PaletteValues Image { get { return image ?? (image = new PaletteValues()); } }
        public PaletteValues Metrics { get { return metrics ?? (metrics = new PaletteValues()); } }
        public PaletteValues Tab { get { return tab ?? (tab = new PaletteValues()); } }
        public PaletteValues Header { get { return header ?? (header = new PaletteValues()); } }
        public PaletteValues DataCell { get { return dataCell ?? (dataCell = new PaletteValues()); } }
        public Color Color1 { get; set; }
        public Color Color2 { get; set; }
        public Font Font { get; set; }
        public PaletteTextTrim Trim { get; set; }
        public PaletteRelativeAlign TextH { get; set; }
        public PaletteRelativeAlign ImageH { get; set; }
        public PaletteDrawBorders DrawBorders { get; set; }
        public Padding Padding { get; set; }
        public Padding PageButtonSpecPadding { get; set; }
        public PaletteBackStyle BackStyle { get; set; }
    }

    /// <summary>Grid look settings; kept and not drawn.</summary>
    public class GridStyleValues
    {
        public DataGridViewStyle Style { get; set; }
        public PaletteBackStyle StyleBackground { get; set; }
        public GridStyle StyleColumn { get; set; }
        public GridStyle StyleDataCells { get; set; }
        public GridStyle StyleRow { get; set; }
        public PaletteValues GridCommon { get; } = new PaletteValues();
        public PaletteValues GridCustom1 { get; } = new PaletteValues();
        public PaletteValues GridList { get; } = new PaletteValues();
        public PaletteValues GridSheet { get; } = new PaletteValues();
    }

    public class KryptonColorTable : ProfessionalColorTable
    {
        public virtual Color ToolStripText { get { return SystemColors.ControlText; } }
    }

    /// <summary>What the callers read from the current palette: the system colours and font.</summary>
    public interface IPalette
    {
        Color GetBackColor1(PaletteBackStyle style, PaletteState state);
        Font GetContentShortTextFont(PaletteContentStyle style, PaletteState state);
        KryptonColorTable ColorTable { get; }
    }

    public class KryptonPalette : Component, IPalette
    {
        static readonly KryptonColorTable table = new KryptonColorTable();
        public KryptonPalette() { }
        public KryptonPalette(IContainer container) { container.Add(this); }
        /// <summary>
        /// Style and state are ignored, so every back colour is SystemColors.Control, where a
        /// Krypton palette answers per style and state.
        /// </summary>
        public Color GetBackColor1(PaletteBackStyle style, PaletteState state) { return SystemColors.Control; }
        public Color GetContentLongTextColor1(PaletteContentStyle style, PaletteState state) { return SystemColors.ControlText; }
        public Font GetContentShortTextFont(PaletteContentStyle style, PaletteState state) { return SystemFonts.DefaultFont; }
        public KryptonColorTable ColorTable { get { return table; } }
        public GridStyleValues GridStyles { get; } = new GridStyleValues();
    }

    public class KryptonManager : Component
    {
        static readonly KryptonPalette global = new KryptonPalette();
        public KryptonManager() { }
        public KryptonManager(IContainer container) { container.Add(this); }
        /// <summary>
        /// Always the same static palette, whereas Krypton's follows the global palette mode chosen
        /// on the manager.
        /// </summary>
        public static IPalette CurrentGlobalPalette { get { return global; } }
    }
}
