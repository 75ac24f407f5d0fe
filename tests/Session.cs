using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using PERLS;
using PERLS.Data.Definition.Services;
using Rg.Plugins.Popup.Services;
using Server;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The app started as the example starts it, on a copy of the sample data, driven by the phone's commands.
    /// </summary>
    public sealed class Session : IDisposable
    {
        readonly Phone.Phone phone;

        public Session(Action<JObject> change = null, bool signIn = true)
        {
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample.json")));
            change?.Invoke(data);
            File.WriteAllText(DataFile, data.ToString());
            PopupNavigation.Instance.PopupStack.Clear();
            phone = Phone.Phone.Start();
            DependencyService.RegisterSingleton<ICorpusProvider>(new JsonCorpusProvider(DataFile));
            Application.Current = new App();
            if (signIn)
            {
                Run("go perls://auth?code=x");
            }
        }

        public string DataFile { get; } = Path.GetTempFileName();

        public JObject Data => JObject.Parse(File.ReadAllText(DataFile));

        /// <summary>
        /// Runs the lines and returns all that the phone printed for them.
        /// </summary>
        public string Run(params string[] lines)
        {
            // As on the phone, an answered alert or prompt goes on at once, not through the test runner's context.
            SynchronizationContext.SetSynchronizationContext(null);
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Array.ForEach(lines, phone.Run);
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.DoesNotContain("ERROR", output.ToString());
            return output.ToString();
        }

        public void Dispose() => File.Delete(DataFile);
    }
}
