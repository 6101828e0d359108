namespace Jalviro
{
    /// <summary>
    /// The panel type that BasePanel implements.
    /// </summary>
    public interface IBasePanel
    {
    }
}
