/*
 * Constants for R_Message entries 701 and 702, so callers need not write those raw numbers.
 */
namespace Ironwood
{
    /// <summary>
    /// R_Message 編號
    /// </summary>
    public static class MessageID
    {
        public const ushort ConfirmGoToFans = 701;
        public const ushort WarningUnValidating = 702;
    }
}
