/// <summary>
/// Where an editor tile button sits: one of the three board layers (tiles, the wrapper layer over
/// them, the floor layer under them) or one of the side panels.
/// </summary>
public enum EditorPanelType
{
    kStageMainPanel,
    kOverMainPanel,
    kUnderLayMainPanel,
    kClearConditionPanel,
    kNextBlockPanel,
    kMagicBoxPanel,
}
