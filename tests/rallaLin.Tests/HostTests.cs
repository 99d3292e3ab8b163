/*
 * These tests call Component through the interfaces a 1C:Enterprise host uses. Connection records
 * every external event the component raises. Call does what the host does for each call: it looks
 * the method up by name, asks whether it returns a value, then calls it as a function or as a
 * procedure. One test checks method lookup in both languages and how the host's values are
 * converted into settings. The other test checks that an asynchronous run sends its result back as
 * one event when the document is unloaded.
 */
using System.Collections.Generic;
using System.Drawing;
using rallaLin.Core;
using rallaLin.Core.Helpers;
using Xunit;

namespace rallaLin.Tests
{
    /// <summary>
    /// The 1C:Enterprise host's side: IInitDone and ILanguageExtender through AddIn.
    /// </summary>
    public class HostTests
    {
        /// <summary>
        /// Only ExternalEvent does anything here: it keeps the source, message and data of each
        /// event for the checks.
        /// </summary>
        private class Connection : IAsyncEvent
        {
            public readonly List<string[]> Events = new List<string[]>();

            public void SetEventBufferDepth(int depth) { }

            public void GetEventBufferDepth(ref long depth) { }

            public void ExternalEvent(string source, string message, string data) => Events.Add(new[] { source, message, data });

            public void CleanBuffer() { }
        }

        /// <summary>
        /// The host passes its arguments by reference; a call that returns nothing leaves value
        /// null.
        /// </summary>
        private static object Call(Component component, string name, params object[] parameters)
        {
            int method = -1;
            bool hasValue = false;
            object value = null;
            component.FindMethod(name, ref method);
            component.HasRetVal(method, ref hasValue);
            if (hasValue) component.CallAsFunc(method, ref value, ref parameters);
            else component.CallAsProc(method, ref parameters);
            return value;
        }

        [Fact]
        public void AddIn_FindsMethodsByEitherName_AndConvertsTheHostsValues()
        {
            var component = new Component();
            var info = new object[1];
            // unknown starts at 0, so the check below shows FindMethod writes -1 for a missing
            // name and does not just leave the value as it was.
            int english = -1, russian = -1, unknown = 0, count = 0;
            string name = null, extension = null;

            component.Init(new Connection());
            component.GetInfo(ref info);
            component.RegisterExtensionAs(ref extension);
            component.FindMethod("SetTabletProvider", ref english);
            // A lower-case Russian name finds the same index as the English one, so lookup does
            // not depend on case.
            component.FindMethod("установитьпровайдер", ref russian);
            component.FindMethod("НетТакогоМетода", ref unknown);
            component.GetNParams(english, ref count);
            component.GetMethodName(english, 1, ref name);

            Assert.Equal(1000, info[0]);
            Assert.Equal("1C_SignPush_x86", extension);
            Assert.Equal(english, russian);
            Assert.Equal(-1, unknown);
            Assert.Equal(1, count);
            Assert.Equal("УстановитьПровайдер", name);
            Assert.Equal(component.GetComponentVersion(), Call(component, "ПолучитьВерсию"));

            Call(component, "УстановитьПровайдер", "Android");
            // The host passes numbers as double; CalibrationFactor reads back as 2.
            Call(component, "SetCalibrationFactor", 2.0);
            Call(component, "SetShowFramesMode", true);
            Assert.Equal("Android", AppSettings.Instance.TabletProvider);
            Assert.Equal(2, AppSettings.Instance.CalibrationFactor);
            Assert.True(AppSettings.Instance.ShowFrames);
        }

        [Fact]
        public void ProcessDocumentAsync_ThenUnloadDocument_SendsTheResultToTheHost()
        {
            Ui.Run(() =>
            {
                var component = new Component();
                var connection = new Connection();
                component.Init(connection);

                Call(component, "ЗагрузитьДокумент", Ui.Base64("pdf.pdf"));
                Call(component, "УстановитьПровайдер", "Virtual");
                // The asynchronous call returns with the window still open, so the test can reach
                // the form field and place a signature.
                Call(component, "ОбработатьДокументАсинхронно", 0.0);
                Samples.PlaceSignature(Ui.Field<MainForm>(component, "form"), new Point(250, 200));
                // Unloading closes the window; the result arrives as one external event, not as a
                // return value.
                Call(component, "ВыгрузитьДокумент");

                var sent = Assert.Single(connection.Events);
                Assert.Equal("rallaLinSource", sent[0]);
                Assert.Equal("FormClosed", sent[1]);
                var result = XmlHelper.FromXmlString<SignResult>(sent[2]);
                Assert.Equal("VirtualTabletProvider", result.TabletProviderName);
                Assert.Equal(1, result.Page);
                Assert.NotEmpty(result.ImageBase64);
            });
        }
    }
}
