using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Stormwater.OM.PCL;

namespace DALRINOR.Roadsoft.Custom.OM.PCL
{
    /// <summary>
    /// The custom modules in the utility application they share with stormwater: Application is the
    /// stormwater App's. Each module's context is built over the application's connection the first
    /// time it is read, and again once that connection (the open database) has changed.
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
                if (_CustomPoint == null || _CustomPoint.DBContext.ConnectionProvider != Application.ConnectionProvider)
                    _CustomPoint = new CustomModule<CustomPointDBContext>(new CustomPointDBContext(Application.ConnectionProvider, Application.LanguageService));
                return _CustomPoint;
            }
        }

        public static CustomModule<CustomLineDBContext> CustomLine
        {
            get
            {
                if (_CustomLine == null || _CustomLine.DBContext.ConnectionProvider != Application.ConnectionProvider)
                    _CustomLine = new CustomModule<CustomLineDBContext>(new CustomLineDBContext(Application.ConnectionProvider, Application.LanguageService));
                return _CustomLine;
            }
        }
    }

    /// <summary>
    /// A custom module's context.
    /// </summary>
    public class CustomModule<TContext> where TContext : DBContext
    {
        internal CustomModule(TContext dbContext)
        {
            DBContext = dbContext;
        }

        public TContext DBContext { get; }
    }
}
