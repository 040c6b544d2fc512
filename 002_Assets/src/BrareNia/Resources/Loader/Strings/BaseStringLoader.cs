/*
 * Root of the string loaders: sets the subfolder name Strings, which subclasses may replace, and
 * leaves both LoadResources overloads abstract.
 */
using Assets.BrareNia.Resources.Data;

namespace Assets.BrareNia.Resources.Loader.Strings
{
    public abstract class BaseStringLoader : IResourceLoader<string>
    {
        protected string StringPath = "Strings";

        #region IResourceLoader<string> Members

        public abstract ResourceCollection<string> LoadResources(string path); 
        public abstract ResourceCollection<string> LoadResources(string path, Language lang);

        #endregion
    }
}
