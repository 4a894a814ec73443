/*
 * Reads and writes three Excel file-class keys under HKEY_LOCAL_MACHINE. RequireChangeOfficeKeys
 * and SetNewOfficeKeys walk the same name-to-number map from OfficeBrowserRegKeys. The first
 * reports whether any existing key lacks the expected EditFlags value. The second writes that
 * EditFlags value plus the mapped BrowserFlags number to each existing key. Both skip keys that
 * are absent.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;

namespace DataConvertor
{
    class CheckReg
    {
        private Dictionary<string, UInt32> OfficeBrowserRegKeys()
        {
            // All three names contain "Excel", so each one maps to 0x80000A00 in the branch below.
            string[] names = new string[] { @"SOFTWARE\Classes\Excel.Sheet.12", @"SOFTWARE\Classes\Excel.SheetMacroEnabled.12", @"SOFTWARE\Classes\Excel.SheetBinaryMacroEnabled.12" };
            Dictionary<string, UInt32> dict = new Dictionary<string, uint>();
            foreach (string keyName in names)
            {
                if (keyName.Contains("Word"))
                    dict.Add(keyName, 0x80000024);
                else if (keyName.Contains("Excel"))
                    dict.Add(keyName, 0x80000A00);
                else
                    dict.Add(keyName, 0x800000A0);
            }
            return dict;
        }

        public bool RequireChangeOfficeKeys()
        {
            bool ifRequired = false;
            Dictionary<string, UInt32> namesDict = OfficeBrowserRegKeys();

            foreach (var item in namesDict)
            {
                try
                {
                    // The key is opened read-only. A key that does not exist yields null and is
                    // treated as needing no change.
                    using (var browserRegKey = Registry.LocalMachine.OpenSubKey(item.Key, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey))
                    if (browserRegKey != null)
                    {
                        // A missing EditFlags value comes back as -1, which differs from 0x10000
                        // and so requires a change. A stored value that is not an integer makes
                        // the cast throw and lands in the catch.
                        int editFlags = (int)browserRegKey.GetValue("EditFlags", -1);
                        if (editFlags != 0x10000)
                        {
                            ifRequired = true;
                            break;
                        }
                    }
                }
                catch
                {
                    // Any failure to open or read a key, such as denied access, also counts as
                    // needing a change, and the loop goes on to the next key.
                    ifRequired = true;
                }
            }
            return ifRequired;
        }

        public bool SetNewOfficeKeys()
        {
            bool success = true;
            Dictionary<string, UInt32> namesDict = OfficeBrowserRegKeys();
            foreach (var item in namesDict)
            {
                try
                {
                    // Opening HKEY_LOCAL_MACHINE for writing usually needs administrator rights. A
                    // refusal marks the result false, but the remaining keys are still tried, so
                    // some keys may be written and others not.
                    using (var browserRegKey = Registry.LocalMachine.OpenSubKey(item.Key, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.SetValue))
                    if (browserRegKey != null)
                    {
                        // The uint value is cast to int for the DWORD write. The cast is
                        // unchecked, so 0x80000A00, which exceeds int.MaxValue, becomes a negative
                        // int with the same bit pattern.
                        browserRegKey.SetValue("BrowserFlags", (int)item.Value, RegistryValueKind.DWord);
                        browserRegKey.SetValue("EditFlags", 0x10000, RegistryValueKind.DWord);
                    }
                }
                catch
                {
                    success = false;
                }
            }
            return success;
        }
    }
}
