// Generic data item containers for the application

// Tuple classes
public class Tuple<T1>
{
    /// <summary>
    /// One-item container whose Item1 can be reassigned after construction.
    /// </summary>
    public Tuple(T1 item1)
    {
        Item1 = item1;
    }

    public T1 Item1 { get; set; }
}
