/*
 * Implements a provider variable whose name selects its kind: a name starting with "@" is a system
 * variable, and any other name is a user variable. Both kinds are keyed by the parent's kind,
 * derived from the runtime type of Parent, together with the variable name, and the keys are
 * looked up in static maps on CaoManagedProvController. FinalInitialize rejects an unregistered
 * "@" name when the variable is created, and Value repeats a lookup on every read or write. Reads
 * pass the fetched value through ConvertDecimalToCy. In each Get/Put helper every switch branch
 * sets the flag that ends in NotImplementedException once the map lookup has succeeded.
 */
using ORiN2.ManagedCaoProvBase;
using System;
using System.Runtime.InteropServices;

namespace CaoProv.PELVITIA.SYNOTO
{
    /// <summary>
    /// Serializable permits runtime serialization of instances, and ComVisible(false) leaves COM
    /// exposure to the base framework.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class CaoManagedProvVariable : CaoManagedProvVariableBase
    {
        /// <summary>
        /// LIB的な初期化工程
        /// </summary>
        /// <param name="bstrName">Name プロパティに設定された値</param>
        /// <param name="bstrOption">Option プロパティに設定された値</param>
        /// <param name="parent">オブジェクトの親。本オブジェクトが const CaoController として生成された場合は null</param>
        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            // 変数インスタンス生成時に指定された変数がシステム変数で、かつ公表してないものである場合はエラー。
            if (this.Name.StartsWith("@"))
            {
                // GetObjectType maps Parent to Controller, Task, Robot, Extension or File. Any
                // other parent, including null, throws InvalidOperationException, so such a
                // variable fails at creation.
                var info = new SystemVariableInfo(this.GetObjectType(), this.Name);
                // Under an extension this checks the extension's map; under any other parent it
                // checks the static Controller map that GetSystemVariableInfo reads.
                var extension = this.Parent as CaoManagedProvExtension;
                var map = extension != null ? extension.Extension.SystemVariableMap : CaoManagedProvController.systemVariableMap;
                // An unregistered "@" name throws here, so that variable is never handed out.
                // Names without "@" pass FinalInitialize with no lookup at all.
                if (map.ContainsKey(info) == false)
                {
                    // 公表してないものなら拒否
                    throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
                }
            }
        }

        /// <summary>
        /// 管理対象リソースを開放します。
        /// </summary>
        protected override void DisposeManagedObjects()
        {
        }

        /// <summary>
        /// 非管理対象リソースを開放します。
        /// </summary>
        protected override void DisposeUnmanagedObjects()
        {
        }

        /// <summary>
        /// オブジェクトの属性値を取得します
        /// </summary>
        public override int Attribute
        {
            // Attribute is 0 for every variable, whether system or user.
            get { return 0; }
        }

        /// <summary>
        /// オブジェクトに対応したヘルプの値を取得します。
        /// </summary>
        public override string Help
        {
            // Help returns an empty string rather than null.
            get { return ""; }
        }

        /// <summary>
        /// マイクロ秒単位の時間を取得します。
        /// </summary>
        public override int Microsecond
        {
            // There is no time source for Microsecond, so a read throws.
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// 変数の値を取得、または、設定します。
        /// </summary>
        public override object Value
        {
            get
            {
                object vntValue = null;
                // Reads use the same "@" test as FinalInitialize: "@X" takes the system path and
                // "X" takes the user path.
                if (this.Name.StartsWith("@"))
                {
                    vntValue = this.GetSystemVariableValue();
                }
                else
                {
                    vntValue = this.GetUserVariableValue();
                }
                // Both paths pass their value through ConvertDecimalToCy, so callers receive it
                // only after that conversion.
                return ManagedCaoProvUtility.ConvertDecimalToCy(vntValue);
            }
            set
            {
                // Writes are routed the same way as reads. value is forwarded unchanged, with none
                // of the conversion that reads apply.
                if (this.Name.StartsWith("@"))
                {
                    this.PutSystemVariableValue(value);
                }
                else
                {
                    this.PutUserVariableValue(value);
                }
            }
        }


        #region private function
        /// <summary>
        /// 親情報をparentObjectTypeに変換する
        /// </summary>
        /// <returns></returns>
        private ParentObjectType GetObjectType()
        {
            // 親の種類を取得
            if (this.Parent is CaoManagedProvController)
                return ParentObjectType.Controller;
            else if (this.Parent is CaoManagedProvTask)
                return ParentObjectType.Task;
            else if (this.Parent is CaoManagedProvRobot)
                return ParentObjectType.Robot;
            else if (this.Parent is CaoManagedProvExtension)
                return ParentObjectType.Extension;
            else if (this.Parent is CaoManagedProvFile)
                return ParentObjectType.File;
            else
                throw new InvalidOperationException();
        }

        /// <summary>
        /// システム変数情報を取得する
        /// </summary>
        /// <returns></returns>
        private SystemVariableInfo GetSystemVariableInfo()
        {
            // This lookup always reads the static Controller map, whatever the parent is. For an
            // extension parent, the key carries the Extension kind.
            var info = new SystemVariableInfo(this.GetObjectType(), this.Name);
            if (CaoManagedProvController.systemVariableMap.ContainsKey(info) == false)
            {
                // A missing key throws a NotImplementedException that has no message, unlike the
                // throws that pass Constants.ErrorMessage.NotImplemented.
                throw new NotImplementedException();
            }
            return info;
        }

        /// <summary>
        /// ユーザ変数情報を取得する
        /// </summary>
        /// <returns></returns>
        private UserVariableInfo GetUserVariableInfo()
        {
            // User variables are keyed the same way, by parent kind plus name, but in the separate
            // userVariableMap. Nothing at creation checks this map, so an unknown user name first
            // fails on a Value read or write.
            var info = new UserVariableInfo(this.GetObjectType(), this.Name);
            if (CaoManagedProvController.userVariableMap.ContainsKey(info) == false)
            {
                throw new NotImplementedException();
            }
            return info;
        }

        /// <summary>
        /// 指定した親オブジェクトのシステム変数の値を取得する
        /// </summary>
        /// <returns></returns>
        private object GetSystemVariableValue()
        {
            object valueObj = null;
            var info = this.GetSystemVariableInfo();
            string targetName = info.Name.ToUpper();

            // After the switch this flag decides whether to throw, and valueObj is returned only
            // when the flag stays false.
            bool notImplementException = false;
            // The switch branches on the parent kind stored in the key, which is the value
            // GetObjectType produced for this variable.
            switch (info.ParentObject)
            {
                case ParentObjectType.Controller:
                    notImplementException = true;
                    break;
                case ParentObjectType.Extension:
                    notImplementException = true;
                    break;
                case ParentObjectType.File:
                    notImplementException = true;
                    break;
                case ParentObjectType.Robot:
                    notImplementException = true;
                    break;
                case ParentObjectType.Task:
                    notImplementException = true;
                    break;
                default:
                    notImplementException = true;
                    break;
            }

            if (notImplementException)
            {
                throw new NotImplementedException();
            }

            return valueObj;
        }

        /// <summary>
        /// 指定した親オブジェクトのユーザ変数の値を取得する
        /// </summary>
        /// <returns></returns>
        private object GetUserVariableValue()
        {
            object valueObj = null;
            var info = this.GetUserVariableInfo();
            string targetName = info.Name.ToUpper();

            // This mirrors the system-variable read: the flag set in the switch decides whether
            // the method throws or returns valueObj.
            bool notImplementException = false;
            switch (info.ParentObject)
            {
                case ParentObjectType.Controller:
                    notImplementException = true;
                    break;
                case ParentObjectType.Extension:
                    notImplementException = true;
                    break;
                case ParentObjectType.File:
                    notImplementException = true;
                    break;
                case ParentObjectType.Robot:
                    notImplementException = true;
                    break;
                case ParentObjectType.Task:
                    notImplementException = true;
                    break;

                default:
                    notImplementException = true;
                    break;
            }

            if (notImplementException)
            {
                throw new NotImplementedException();
            }


            return valueObj;
        }

        /// <summary>
        /// システム変数への値設定
        /// </summary>
        /// <param name="value"></param>
        private void PutSystemVariableValue(object value)
        {
            bool notImplementException = false;
            // The key lookup runs first, so an unregistered name throws before value is examined.
            var info = this.GetSystemVariableInfo();
            string targetName = info.Name.ToUpper();

            // Each branch sets the flag, so for every parent kind the write ends at the throw
            // below.
            switch (info.ParentObject)
            {
                case ParentObjectType.Controller:
                    notImplementException = true;
                    break;
                case ParentObjectType.Extension:
                    notImplementException = true;
                    break;
                case ParentObjectType.File:
                    notImplementException = true;
                    break;
                case ParentObjectType.Robot:
                    notImplementException = true;
                    break;
                case ParentObjectType.Task:
                    notImplementException = true;
                    break;

                default:
                    notImplementException = true;
                    break;
            }

            if (notImplementException)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// ユーザー変数への値設定
        /// </summary>
        /// <param name="value"></param>
        private void PutUserVariableValue(object value)
        {
            bool notImplementException = false;
            // User-variable writes also look up the key first, so an unknown name throws before
            // value is used.
            var info = this.GetUserVariableInfo();
            string targetName = info.Name.ToUpper();

            switch (info.ParentObject)
            {
                case ParentObjectType.Controller:
                    notImplementException = true;
                    break;
                case ParentObjectType.Extension:
                    notImplementException = true;
                    break;
                case ParentObjectType.File:
                    notImplementException = true;
                    break;
                case ParentObjectType.Robot:
                    notImplementException = true;
                    break;
                case ParentObjectType.Task:
                    notImplementException = true;
                    break;

                default:
                    notImplementException = true;
                    break;
            }

            if (notImplementException)
            {
                throw new NotImplementedException();
            }
        }
        #endregion
    }
}
