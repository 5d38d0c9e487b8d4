namespace obsaTec.Services
{
    /// <summary>
    /// The platform's alert sound; SocketHelper fetches it from DependencyService.
    /// </summary>
    public interface ISoundService
    {
    }
}
