/*
 * Exception for LDC module-plugin errors that can also carry the IPluginManager involved. Every
 * constructor leads to the three-argument one, which passes the message and inner exception to the
 * base and stores the manager; the parameterless constructor uses the default message.
 */
using System;

namespace VELVATEC.Roadsoft.LDC.Core
{
  public class PluginException:LDCCoreException
  {
    private IPluginManager _ModuleManager;

    public PluginException(string message)
      : this(message, null, null)
    { }

    public PluginException()
      : this(_DefaultMessage, null, null)
    { }

    public PluginException(string message, IPluginManager moduleManager)
      : this(message, null, moduleManager)
    { }

    public PluginException(string message, Exception innerException)
      : this(message, innerException, null)
    { }

    public PluginException(string message, Exception innerException, IPluginManager moduleManager)
      : base(message, innerException) 
    { _ModuleManager = moduleManager; }


    public IPluginManager ModuleManager
    {
      get { return _ModuleManager; }
      set
      {
        if (_ModuleManager != value)
          _ModuleManager = value;

      }
    }

    private static string _DefaultMessage = "An unspecified LDC Module-Plugin exception has occured";
  }
}
