/*
 * Shows a sign-in page in an embedded browser and grants access only if the group member page it
 * redirects to contains one of the configured group numbers. The constructor writes a per-user
 * browser emulation registry value before the browser control exists. Load starts navigation and
 * hooks two events, and either one can trigger a single delayed check. The check closes the form
 * with OK on a match and exits the whole application otherwise. A bottom button opens a join link
 * in the default browser.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
namespace IxneLia
{
    public class QQVerificationLogin : Form
    {
        private WebBrowser webBrowser1;
        private Button btnJoinGroup;

        // 服务器IP配置
        private const string ServerIp = "203.0.113.10";
        
        // 服务器端口配置
        private const int ServerPort = 27777;
        
        // 验证标志，确保只执行一次验证
        private bool verificationStarted = false;
        
        // 目标群号列表
        private readonly string[] targetGroupNumbers = new string[] { "100000001" ,"100000002" };

        public QQVerificationLogin()
        {
            // 确保WebBrowser组件能正确处理JavaScript
            SetWebBrowserVersion();
            // The emulation value is written first, so it is already set when InitializeComponent
            // creates the WebBrowser.
            InitializeComponent();

        }

        // 设置WebBrowser版本以确保JavaScript和QQ登录正常工作
        private void SetWebBrowserVersion()
        {
            // The registry value name is the assembly's file name without its extension.
            string appName = System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // CreateSubKey opens the key under the current user or creates it, so each run
            // overwrites the same value.
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION", RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                key.SetValue(appName, 11001, RegistryValueKind.DWord);
            }
        }

        private void InitializeComponent()
        {
            this.webBrowser1 = new WebBrowser();
            this.btnJoinGroup = new Button();
            this.SuspendLayout();

            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(18, 21);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScriptErrorsSuppressed = true;
            this.webBrowser1.Size = new System.Drawing.Size(700, 478);
            this.webBrowser1.TabIndex = 0;

            // 
            // btnJoinGroup
            // 
            this.btnJoinGroup.Dock = DockStyle.Bottom;
            this.btnJoinGroup.Location = new System.Drawing.Point(0, 431);
            this.btnJoinGroup.Name = "btnJoinGroup";
            this.btnJoinGroup.Size = new System.Drawing.Size(700, 47);
            this.btnJoinGroup.TabIndex = 1;
            this.btnJoinGroup.Text = "加入QQ群";
            this.btnJoinGroup.UseVisualStyleBackColor = true;
            this.btnJoinGroup.Click += new EventHandler(this.BtnJoinGroup_Click);

            // 
            // QQVerificationLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 478);
            this.Controls.Add(this.btnJoinGroup);
            this.Controls.Add(this.webBrowser1);
            this.Name = "QQVerificationLogin";
            this.Text = "QQ群验证";
            this.Load += new EventHandler(this.QQVerificationLogin_Load);
            this.ResumeLayout(false);
        }

        // 点击加入QQ群按钮的事件处理
        private void BtnJoinGroup_Click(object sender, EventArgs e)
        {
            // 直接打开预设的最新QQ群加入链接
            string joinGroupUrl = "http://qm.qq.com/cgi-bin/qm/qr?_wv=1027&k=YOUR_GROUP_KEY&authKey=YOUR_AUTH_KEY&noverify=0&group_code=100000001";
            
            // UseShellExecute must be true on .NET 6 to open a URL with the default handler; a
            // failure only shows a message and leaves the form open.
            try
            {
                // 使用系统默认浏览器打开入群链接
                Process.Start(new ProcessStartInfo(joinGroupUrl) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                MessageBox.Show("无法打开浏览器: " + ex.Message);
            }
        }

        private void QQVerificationLogin_Load(object sender, EventArgs e)
        {

            try
            {
                // 加载QQ登录页面，登录后跳转到QQ群成员页面
                string qqLoginUrl = "https://xui.ptlogin2.qq.com/cgi-bin/xlogin?pt_disable_pwd=1&appid=YOUR_APP_ID&daid=73&hide_close_icon=1&pt_no_auth=1&s_url=https%3A%2F%2Fqun.qq.com%2Fmember.html";
                // Navigation is asynchronous, and the s_url parameter sends the browser to the
                // member page after sign-in, which is the page the URL-prefix checks wait for.
                webBrowser1.Navigate(qqLoginUrl);

                // 添加页面加载完成事件处理，用于检查是否已登录并跳转到目标页面
                webBrowser1.DocumentCompleted += WebBrowser1_DocumentCompleted;
                // Both events can fire for the same page, and both call StartVerification, whose
                // flag keeps this to one check.
                webBrowser1.Navigated += WebBrowser1_Navigated;
            }
            catch (Exception ex)
            {
                // 如果显示页面失败，显示简单的提示信息
                MessageBox.Show("初始化登录页面失败: " + ex.Message);
                // Application.Exit ends the whole application, not just this form.
                Application.Exit();
            }
        }

        // 页面导航完成时的事件处理
        private void WebBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // 如果页面已经导航到QQ群成员页面，执行验证
            if (e.Url.ToString().StartsWith("https://qun.qq.com"))
            {
                StartVerification();
            }
        }

        /// <summary>
        /// DocumentCompleted can fire once per frame, so this tests the control's top-level Url
        /// rather than e.Url.
        /// </summary>
        private void WebBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // 检查是否已经导航到QQ群成员页面，如果是则执行验证
            if (webBrowser1.Url.ToString().StartsWith("https://qun.qq.com"))
            {
                StartVerification();
            }
        }
        
        private void StartVerification()
        {
            // 确保验证只执行一次
            if (verificationStarted)
                return;
                
            // The flag is set before the timer starts, so events arriving during the delay add no
            // more timers; nothing ever resets it.
            verificationStarted = true;
            
            // 添加延迟以确保页面完全加载
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            // The check runs 3000 ms after the first member-page event.
            timer.Interval = 3000; // 延长延迟时间到3秒，确保页面完全加载
            timer.Tick += (s, args) =>
            {
                // Stopping before the check makes the tick run exactly once.
                timer.Stop();
                PerformVerification();
            };
            timer.Start();
        }
        
        // 检查是否包含任何一个目标群号
        private bool ContainsAnyGroupNumber(string text)
        {
            foreach (string groupNumber in targetGroupNumbers)
            {
                // This is a plain substring test, so a number found anywhere in the text counts.
                // For example, text holding "100000002" returns true on the second pass, and empty
                // text returns false.
                if (text.Contains(groupNumber))
                {
                    return true;
                }
            }
            return false;
        }
        
        private void PerformVerification()
        {
            try
            {
                // 获取页面内容并检查是否存在任何一个目标群号
                string pageContent = webBrowser1.Document?.Body?.InnerHtml ?? "";

                // 首先检查是否包含任何一个目标群号
                if (ContainsAnyGroupNumber(pageContent))
                {
                    MessageBox.Show("验证成功，欢迎使用！");
                    // Setting DialogResult gives a ShowDialog caller OK when the form closes.
                    DialogResult = DialogResult.OK;
                    Close();
                }
                // 如果没找到，尝试检查其他可能的位置
                else if (CheckAlternativeLocations())
                {
                    MessageBox.Show("验证成功，欢迎使用！");
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // 所有方式都失败，显示提示信息并退出
                    string groupNumbersStr = string.Join(" 或 ", targetGroupNumbers);
                    MessageBox.Show("请加入QQ群 " + groupNumbersStr + " 后再尝试登录！");
                    DialogResult = DialogResult.Cancel;
                    // Cancel is set, but Application.Exit then ends all message loops.
                    Application.Exit();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("验证过程中出现错误: " + ex.Message);
                Application.Exit();
            }
        }
        
        private bool CheckAlternativeLocations()
        {
            try
            {
                // 检查页面标题
                string pageTitle = webBrowser1.Document?.Title ?? "";

                // 检查URL
                string currentUrl = webBrowser1.Url?.ToString() ?? "";

                // The page title and the current URL are searched as fallbacks.
                if (ContainsAnyGroupNumber(pageTitle) || ContainsAnyGroupNumber(currentUrl))
                {
                    return true;
                }

                return false;
            }
            catch
            {
                // Any exception while reading these counts as no match.
                return false;
            }
        }
    }
}
