/// <summary>
/// Wraps a single name string behind a property, and the name is null until it is set.
/// </summary>
public class Binding
{
    string Name = null;
    /// <summary>
    /// 名字
    /// </summary>
    public string name
    {
        get
        {
            return Name;
        }
        set
        {
            Name = value;
        }
    }
}
