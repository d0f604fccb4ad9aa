/*
 * Drives the controller object directly. Options parsed at Connect show up in BaseURL and Timeout,
 * an extension's APIType decides the variable names it publishes, and bad option values or an
 * unknown APIType are refused with ArgumentException.
 */
using System;
using CaoProv.PELVITIA.SYNOTO;
using Xunit;

namespace ProviderTests
{
    public class ControllerTests
    {
        [Fact]
        public void ConnectsAndAddsAnExtensionWithItsVariables()
        {
            var controller = new CaoManagedProvController();
            controller.Connect("ctrl", "BaseURL=http://127.0.0.1;Timeout=5000");
            Assert.Equal("http://127.0.0.1", controller.BaseURL);
            Assert.Equal(5000, controller.Timeout);

            var extension = controller.AddExtension("ext", "APIType=1;AccessCode=abc");
            // APIType=1 publishes @ID and the four Regist variables, and the array comparison also
            // fixes their order.
            Assert.Equal(new[] { "@ID", "@RegistJSON", "@RegistCSV", "@RegistTXT", "@RegistBIN" },
                (string[])extension.get_VariableNames(""));

            var id = extension.AddVariable("@ID", "");
            id.Value = 42;
            Assert.Equal(42, id.Value);
            // An "@" name the controller does not publish is refused, not a null reference.
            Assert.Throws<NotImplementedException>(() => controller.AddVariable("@ID", ""));
        }

        /// <summary>
        /// Each row breaks one rule: BaseURL is missing, Timeout is 0, or Insecure holds a word
        /// other than the one the TLS test accepts.
        /// </summary>
        [Theory]
        [InlineData("Timeout=100")]
        [InlineData("BaseURL=http://h;Timeout=0")]
        [InlineData("BaseURL=http://h;Insecure=yes")]
        public void RefusesBadControllerOptions(string option)
        {
            Assert.Throws<ArgumentException>(() => new CaoManagedProvController().Connect("ctrl", option));
        }

        [Fact]
        public void RefusesAnUnknownApiType()
        {
            var controller = new CaoManagedProvController();
            controller.Connect("ctrl", "BaseURL=http://127.0.0.1");
            // APIType 7 is outside the types the controller accepts, so adding the extension fails
            // even though Connect succeeded.
            Assert.Throws<ArgumentException>(() => controller.AddExtension("ext", "APIType=7;AccessCode=abc"));
        }
    }
}
