/*
 * Dictionary from resource key to value; Add throws on a repeated key.
 */
namespace Assets.BrareNia.Resources.Data
{
    public class ResourceCollection<T> : System.Collections.Generic.Dictionary<string, T>
    {
    }
}
