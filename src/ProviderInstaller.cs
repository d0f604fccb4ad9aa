/*
 * Registers the provider controller for COM when the assembly is installed, and removes that
 * registration when installation is rolled back or the provider is uninstalled. RunInstaller(true)
 * lets the standard .NET installer tool find this class.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;

namespace CaoProv.PELVITIA.SYNOTO
{
    /// <summary>
    /// ドライバのインストール処理を定義するクラス 
    /// </summary>
    [RunInstaller(true)]
    public class ProviderInstaller : Installer
    {
        /// <summary>
        /// コミット用メソッド
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Commit(System.Collections.IDictionary stateSaver)
        {
            // Registration happens at commit, after the install transaction has succeeded.
            CaoManagedProvController.RegisterFunction(typeof(CaoManagedProvController));
        }

        /// <summary>
        /// ロールバック用メソッド
        /// </summary>
        /// <param name="savedState"></param>
        public override void Rollback(System.Collections.IDictionary savedState)
        {
            CaoManagedProvController.UnregisterFunction(typeof(CaoManagedProvController));
        }

        /// <summary>
        /// アンインストール用メソッド
        /// </summary>
        /// <param name="savedState"></param>
        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            CaoManagedProvController.UnregisterFunction(typeof(CaoManagedProvController));
        }
    }
}
