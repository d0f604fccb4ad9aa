/*
 * Lists the system variables that belong to the task level and creates the variables that are
 * opened under the task. get_VariableNames reads the controller-wide systemVariableMap and keeps
 * only the entries whose parent is the task. CreateVariable hands back a plain
 * CaoManagedProvVariable and leaves the rest of the setup to the provider base classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaoProv.PELVITIA.SYNOTO.Error;
using CaoProv.PELVITIA.SYNOTO.Models;
using CaoProv.PELVITIA.SYNOTO.Models.CSV;
using CaoProv.PELVITIA.SYNOTO.Models.JSON;
using CaoProv.PELVITIA.SYNOTO.Models.JSON.Normal;
using CaoProv.PELVITIA.SYNOTO.Models.JSON.EDGE;
using CaoProv.PELVITIA.SYNOTO.Manager.CSV;
using CaoProv.PELVITIA.SYNOTO.Manager.JSON;
using CaoProv.PELVITIA.SYNOTO.Manager.JSON.Normal;
using CaoProv.PELVITIA.SYNOTO.Manager.JSON.EDGE;
using CaoProv.PELVITIA.SYNOTO.Variables.JSON.Normal;
using CaoProv.PELVITIA.SYNOTO.Variables.JSON.EDGE;
using ORiN2.CAO.Provider;
using ORiN2.CAO.Provider.Utility;
using CaoProv.PELVITIA.SYNOTO.Variables.CSV;
using ORiN2.ManagedCaoProvBase;

// 警告1591抑止
#pragma warning disable 1591

namespace CaoProv.PELVITIA.SYNOTO
{
    /// <summary>
    /// SYNOTO
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Serializable]
    public class CaoManagedProvTask : CaoManagedProvTaskBase
    {
        /// <summary>
        /// All construction is left to CaoManagedProvTaskBase, since this class declares no fields
        /// of its own.
        /// </summary>
        public CaoManagedProvTask()
            : base()
        {
        }

        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// The task holds no managed resources of its own, so there is nothing to release here.
        /// </summary>
        protected override void DisposeManagedObjects()
        {
        }

        /// <summary>
        /// The task declares no unmanaged handles, so this stays empty.
        /// </summary>
        protected override void DisposeUnmanagedObjects()
        {
        }

        public override int Attribute
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        public override void Delete(string bstrOption)
        {
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        protected override object FinalExecute(string bstrCommand, object vntParam)
        {
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        public override string FileName
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        public override string Help
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        public override object ID
        {
            get
            {
                throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
            }
            set
            {
                throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
            }
        }

        public override void Start(int lMode, string bstrOption)
        {
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        public override void Stop(int lMode, string bstrOption)
        {
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// Builds the result by scanning the controller's static map rather than any per-task
        /// state, so every task object reports the same names. The bstrOption argument is not read.
        /// </summary>
        public override object get_VariableNames(string bstrOption)
        {
			List<string> names = new List<string>();
			
            // The map's keys describe the system variables of every parent level, and entries for
            // other levels are skipped. The output follows the map's key enumeration order.
            foreach(SystemVariableInfo info in CaoManagedProvController.systemVariableMap.Keys) {
				if(info.ParentObject == ParentObjectType.Task) {
					names.Add(info.Name);
				}
			}

			// The names go out as a string array boxed as object to match the COM-facing
			// signature. When no task-level variable is registered, the array is empty rather than
			// null.
			return names.ToArray();
        }

        /// <summary>
        /// The name and option are not used in this method, and the new variable is returned
        /// without any arguments.
        /// </summary>
        protected override CaoManagedProvVariableBase CreateVariable(string name, string option)
        {
            return new CaoManagedProvVariable();
        }
    }
}
