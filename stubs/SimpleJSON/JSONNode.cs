// Stand-in for SimpleJSON (namespace SimpleJSON): src only imports the namespace (LogModel.cs), so only its node type is declared.
namespace SimpleJSON
{
    /// <summary>A parsed JSON value; nothing in the game reads one.</summary>
    public abstract class JSONNode
    {
    }
}
