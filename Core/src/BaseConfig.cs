namespace Core
{
    /// <summary>
    /// App-wide settings that the core reads; the app derives its own and sets Instance.
    /// </summary>
    public class BaseConfig
    {
        public static BaseConfig Instance { get; set; }

        protected ConfigEnvironment _environment;

        public string BaseUrl { get; set; }

        public ConfigEnvironment Environment
        {
            get { return _environment; }
            set { SetEnvironment(value); }
        }

        public BaseConfig()
        {
        }

        protected virtual void SetEnvironment(ConfigEnvironment environment)
        {
            _environment = environment;
        }
    }
}
