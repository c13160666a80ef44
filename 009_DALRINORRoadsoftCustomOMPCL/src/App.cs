using DALRINOR.Roadsoft.Stormwater.OM.PCL;

namespace DALRINOR.Roadsoft.Custom.OM.PCL
{
    /// <summary>
    /// The custom modules in the utility application they share with stormwater: Application is the
    /// stormwater App's. Each module's context is built over the application's connection the first
    /// time it is read, and again after the application has been replaced.
    /// </summary>
    public static class App
    {
        private static CustomModule<CustomPointDBContext> _CustomPoint;
        private static CustomModule<CustomLineDBContext> _CustomLine;

        public static IUtilityApp Application
        {
            get => Stormwater.OM.PCL.App.Application;
            set => Stormwater.OM.PCL.App.Application = value;
        }

        public static CustomModule<CustomPointDBContext> CustomPoint
        {
            get
            {
                if (_CustomPoint == null || _CustomPoint.Application != Application)
                    _CustomPoint = new CustomModule<CustomPointDBContext>(Application, new CustomPointDBContext(Application.ConnectionProvider, Application.LanguageService));
                return _CustomPoint;
            }
        }

        public static CustomModule<CustomLineDBContext> CustomLine
        {
            get
            {
                if (_CustomLine == null || _CustomLine.Application != Application)
                    _CustomLine = new CustomModule<CustomLineDBContext>(Application, new CustomLineDBContext(Application.ConnectionProvider, Application.LanguageService));
                return _CustomLine;
            }
        }
    }

    /// <summary>
    /// A custom module's context in the application it was built for.
    /// </summary>
    public class CustomModule<TContext>
    {
        internal CustomModule(IUtilityApp application, TContext dbContext)
        {
            Application = application;
            DBContext = dbContext;
        }

        internal IUtilityApp Application { get; }
        public TContext DBContext { get; }
    }
}
