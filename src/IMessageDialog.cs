/// <summary>
/// Contract for handing a MessageDialog instance to an implementer through SetDialog.
/// </summary>
public interface IMessageDialog
{
    void SetDialog(MessageDialog dialog);
}
