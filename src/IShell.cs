namespace dcch30_gost5_5_2007
{
    /// <summary>
    /// The contract the root view model is exported under for the bootstrapper.
    /// </summary>
    public interface IShell
    {
    }
}
