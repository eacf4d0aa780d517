/*
 * Three visual state triggers valued 0 to 2; Focused, being 0, is the default.
 */
namespace QuameTix.Forms.Controls.BufferedPainting
{
    public enum VisualStateTriggerTypes
    {
        Focused,
        Hot,
        Pushed
    }
}
