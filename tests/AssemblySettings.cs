using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The tests share one scratch registry and build Windows Forms controls, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestFramework("Tests.VisualStylesTestFramework", "Tests")]

namespace Tests
{
    /// <summary>
    /// Turns visual styles on before any test runs, as Program.Main does, so that the controls
    /// behave in the tests as they do in the program.
    /// </summary>
    public class VisualStylesTestFramework : XunitTestFramework
    {
        public VisualStylesTestFramework(IMessageSink messageSink) : base(messageSink)
        {
            Application.EnableVisualStyles();
        }
    }
}
