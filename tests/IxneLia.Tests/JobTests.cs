using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace IxneLia.Tests
{
    public class JobTests
    {
        [Fact]
        public void MainRunsTheMainWindow()
        {
            Form opened = null;
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    var timer = new System.Windows.Forms.Timer { Interval = 500 };
                    timer.Tick += (s, e) =>
                    {
                        timer.Stop();
                        opened = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
                        opened?.Close();
                    };
                    timer.Start();
                    typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(30)), "Main did not return");
            Assert.Null(failure);
            Assert.IsType<MainForm>(opened);
        }

        [Fact]
        public void SignInDialogWritesBrowserEmulationAndMatchesGroupNumbers()
        {
            using (var login = new QQVerificationLogin())
            {
                using (var key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION"))
                {
                    Assert.Equal(11001, key.GetValue("IxneLia"));
                }

                var rule = typeof(QQVerificationLogin).GetMethod("ContainsAnyGroupNumber", BindingFlags.Instance | BindingFlags.NonPublic);
                Func<string, bool> contains = text => (bool)rule.Invoke(login, new object[] { text });
                Assert.True(contains("<td>100000001</td>"));
                Assert.True(contains("group_code=100000002"));
                Assert.False(contains(""));
                Assert.False(contains("<td>100000003</td>"));
            }
        }
    }
}
