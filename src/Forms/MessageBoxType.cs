/*
 * The kinds of message box the forms can show: three notices and a confirmation.
 */
namespace SelveNex.Forms;

public enum MessageBoxType
{
    Information,
    Warning,
    Error,
    Confirm
}
