namespace Assets.BrareNia.Storage
{
    /// <summary>
    /// A storage whose files are encrypted.
    /// </summary>
    public interface ICryptoStorage : IStorage
    {
    }
}
