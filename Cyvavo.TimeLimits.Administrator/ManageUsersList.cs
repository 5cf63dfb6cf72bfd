/*
 * Lists accounts in a details list split into two named groups: "parents" for administrators and
 * "children" for all others. Update replaces every row on each call, then adds an italic "None"
 * row to each group left empty, and records whether any non-administrator was listed. The
 * constructor sets the group headers once from resources.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Drawing;
using Cyvavo.TimeLimits.Administrator.Properties;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Administrator {
    public class ManageUsersList : UserControl {
        public ManageUsersList() {
            InitializeComponent();

            // A major version of 6 or higher picks the Vista header for the children group, and
            // lower versions such as 5 get the XP header.
            bool isOsVista = Environment.OSVersion.Version.Major >= 6;

            accountList.Groups["parents"].Header = Resources.GroupAdministrators;
            accountList.Groups["children"].Header = isOsVista ? Resources.GroupLimitedVista : Resources.GroupLimitedXp;
        }

        public void Update(IEnumerable<Account> accounts) {
            // Rows are rebuilt from scratch, so placeholders from an earlier call are removed as
            // well.
            accountList.Items.Clear();

            foreach (Account a in accounts) {
                accountList.Items.Add(new ListViewItem {
                    Text = "     " + a.FriendlyName,
                    Group = accountList.Groups[a.IsAdministrator ? "parents" : "children"]
                });
            }

            // This is read before the placeholders are added, so a "None" row never counts as a
            // limited account.
            this.HasAtLeastOneLimitedAccount = accountList.Groups["children"].Items.Count > 0;

            foreach (ListViewGroup g in accountList.Groups) {
                if (g.Items.Count == 0) {
                    accountList.Items.Add(new ListViewItem {
                        Text = "     None",
                        Font = italicFont ?? (italicFont = new Font(Font, FontStyle.Italic)),
                        ForeColor = SystemColors.ControlDarkDark,
                        Group = g
                    });
                }
            }

            // Sizes the single column to its widest text, whether a name or a placeholder.
            this.accountList.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        public bool HasAtLeastOneLimitedAccount { get; private set; }

        // Made once for the "None" rows and disposed with the control.
        private Font italicFont;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The font exists only if some Update call added a placeholder row.
            if (disposing && italicFont != null)
            {
                italicFont.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
			System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Children / Limited Accounts", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Parents / Administrators", System.Windows.Forms.HorizontalAlignment.Left);
			this.accountList = new System.Windows.Forms.ListView();
			this.friendlyName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.SuspendLayout();
			// 
			// accountList
			// 
			this.accountList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.friendlyName});
			this.accountList.Dock = System.Windows.Forms.DockStyle.Fill;
			listViewGroup1.Header = "Children / Limited Accounts";
			listViewGroup1.Name = "children";
			listViewGroup2.Header = "Parents / Administrators";
			listViewGroup2.Name = "parents";
			this.accountList.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
			this.accountList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.accountList.Location = new System.Drawing.Point(0, 0);
			this.accountList.MultiSelect = false;
			this.accountList.Name = "accountList";
			this.accountList.Size = new System.Drawing.Size(472, 447);
			this.accountList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.accountList.TabIndex = 12;
			this.accountList.UseCompatibleStateImageBehavior = false;
			this.accountList.View = System.Windows.Forms.View.Details;
			// 
			// ManageUsersList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.accountList);
			this.Name = "ManageUsersList";
			this.Size = new System.Drawing.Size(472, 447);
			this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private ListView accountList;
        private ColumnHeader friendlyName;
    }
}
