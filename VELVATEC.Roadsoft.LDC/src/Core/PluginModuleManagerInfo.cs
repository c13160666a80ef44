/*
 * Pairs an assembly name with a list of module manager types and gives a file name for display.
 * Both constructors copy the given types into a new list owned by the instance, which callers can
 * then change through the list property.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;


namespace VELVATEC.Roadsoft.LDC.Core
{
    #region PluginModuleManagerInfo

    internal sealed class PluginModuleManagerInfo
    {
        #region Fields

        /// <summary>
        /// May be null; AssemblyFileName then returns a placeholder text instead of failing.
        /// </summary>
        AssemblyName _AssemblyName;

        List<Type> _ModuleManagerTypesList;

        #endregion

        #region Construction

        /// <summary>
        /// Casts the params array to IEnumerable&lt;Type&gt; so the call goes to the other
        /// constructor rather than back to this one.
        /// </summary>
        internal PluginModuleManagerInfo(AssemblyName assemblyName, params Type[] moduleManagerTypes)
            : this(assemblyName, (IEnumerable<Type>)moduleManagerTypes)
        {
        }
        
        internal PluginModuleManagerInfo(AssemblyName assemblyName, IEnumerable<Type> moduleManagerTypes)
        {
            this._AssemblyName = assemblyName;
            // Copies the types, so later changes to the caller's collection do not reach this
            // list.
            this._ModuleManagerTypesList = new List<Type>(moduleManagerTypes);
        }

        #endregion

        #region Properties - Public

        public string AssemblyFileName
        {
            get { return (this._AssemblyName != null) ? Path.GetFileName(this._AssemblyName.CodeBase) : "[Assembly Name Not Specified]"; }
        }

        public AssemblyName AssemblyName
        {
            get { return this._AssemblyName; }
            set
            {
                if (this._AssemblyName != value)
                {
                    this._AssemblyName = value;
                }
            }
        }

        public List<Type> ModuleManagerTypesList
        {
            get { return this._ModuleManagerTypesList; }
        }
       
        #endregion
    }

    #endregion
}
