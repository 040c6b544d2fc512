namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// A controller whose data is loaded at start and saved on pause and quit.
    /// </summary>
    public interface IDataController
    {
        void Load();

        void Save();
    }
}
