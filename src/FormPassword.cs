/*
 * Exposes the text of the dialog's masked password box through InputPassword. The property lets
 * the caller preset the box and read it back. The OK and Cancel buttons close the dialog by
 * setting DialogResult.
 */
using System;
using System.Windows.Forms;

namespace RestoreLib
{
    /// <summary>
    /// パスワード入力ダイアログ
    /// OKでDialogResult.OK、キャンセルでDialogResult.Cancelを返します。
    /// </summary>
    public partial class FormPassword : System.Windows.Forms.Form
    {
        public FormPassword()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 入力されたパスワード
        /// </summary>
        public string InputPassword
        {
            get
            {
                return txtPassword.Text;
            }
            set
            {
                txtPassword.Text = value;
            }
        }
    }
}
