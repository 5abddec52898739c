namespace DorsaRel.Models
{
    /// <summary>
    /// The duplicate finder's matching choice: MD5 content, file length, or name.
    /// </summary>
    public enum MyLovelyEnum
    {
        FirstSelection,
        TheOtherSelection,
        YetAnotherOne
    }
}
