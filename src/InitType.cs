/// <summary>
/// Where an ObjectPool puts its clones: no parent, beside the pool, under the pool, or under its
/// parentTransform.
/// </summary>
public enum InitType
{
    Root,
    Sibling,
    Child,
    Custom
}
