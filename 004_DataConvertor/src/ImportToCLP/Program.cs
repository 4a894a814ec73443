/*
 * Starts the application after an optional registry step. If CheckReg finds that the Excel keys
 * need changing, the user is asked; on OK the keys are written and the outcome is reported.
 * Cancel, or a failed write, still leads on to the main form.
 */
using DataConvertor;
using System;
using System.Windows.Forms;

namespace ImportToCLP
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Изменение реестра.
            CheckReg registryChecker = new CheckReg();
            if (registryChecker.RequireChangeOfficeKeys())
            {
                // Only an OK answer triggers the write. The result dialogs offer OK and Cancel,
                // but their answer is not read, so either button continues.
                if (MessageBox.Show("Для корректной работы программы необходимо изменить ключи в реестре.", Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    bool success = registryChecker.SetNewOfficeKeys();
                    if (success)
                        MessageBox.Show("Данные успешно изменены.", Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                    else
                        MessageBox.Show("Ошибка записи в реестр.\r\nПрограмма может работать не правильно.", Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Run blocks until the main form closes, which ends Main.
            Application.Run(new MainForm());
        }
    }
}
