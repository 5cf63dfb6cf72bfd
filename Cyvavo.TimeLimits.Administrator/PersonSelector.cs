/*
 * Sorted list of accounts, shown by FriendlyName, that keeps its selection stable across
 * refreshes. UpdateList rebuilds the items only when the account set has changed, restores the
 * previous selection by SecurityId, and otherwise picks the account the caller's rating delegate
 * ranks highest. ListChanged is raised for selection changes the user makes, but not for those
 * made during a rebuild.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Administrator
{
    public class PersonSelector : UserControl
    {
        /// <summary>
        /// How an account stands, in rising order of preference for the default selection.
        /// </summary>
        public enum IconKindEnum { IsAdministrator, NotConfigured, HasReadOnlySchedule, HasReadWriteSchedule }

        /// <summary>
        /// Rates an account for default selection; a higher enum value is preferred.
        /// </summary>
        public delegate IconKindEnum DefaultSelectRatingDelegate(Account account);

        public PersonSelector()
        {
            InitializeComponent();

            listBox.DisplayMember = "FriendlyName";
            listBox.Sorted = true;
            listBox.SelectedValueChanged += new EventHandler(ListBox_SelectedValueChanged);
        }

        public void UpdateList(IEnumerable<Account> accounts, DefaultSelectRatingDelegate defaultSelectPreference)
        {
            List<Account> newAccounts = new List<Account>(accounts);

            List<Account> oldAccounts = new List<Account>();

            foreach (object item in listBox.Items)
            {
                oldAccounts.Add(item as Account);
            }

            // Same count and mutual containment under Account's equality means the set is
            // unchanged. In that case the items and current selection are left alone and the
            // rating delegate is not called.
            if (newAccounts.Count == oldAccounts.Count &&
                newAccounts.TrueForAll(delegate(Account account) { return oldAccounts.Contains(account); }) &&
                oldAccounts.TrueForAll(delegate(Account account) { return newAccounts.Contains(account); }))
            {
                return;
            }

            // Held true through the rebuild so Clear and the selection assignments below do not
            // raise ListChanged.
            suspendEvent = true;
            Account selected = listBox.SelectedItem as Account;
            listBox.Items.Clear();
            foreach (Account account in newAccounts)
            {
                listBox.Items.Add(account);
                // Matched by SecurityId rather than object identity, so a freshly fetched Account
                // for the same person keeps the selection.
                if ((selected != null) && (account.SecurityId == selected.SecurityId))
                {
                    listBox.SelectedItem = account;
                }
            }
            if (listBox.SelectedItem == null)
            {
                Account defaultSelected = null;
                foreach (object item in listBox.Items)
                {
                    Account account = item as Account;
                    // Strictly greater, so among equal ratings the first item in sorted order
                    // wins. Example: an administrator, an unconfigured account and one with a
                    // read-write schedule yield the read-write one. With no items, nothing is
                    // selected.
                    if ((defaultSelected == null) || (defaultSelectPreference(account) > defaultSelectPreference(defaultSelected)))
                    {
                        defaultSelected = account;
                    }
                }
                listBox.SelectedItem = defaultSelected;
            }
            suspendEvent = false;
        }

        private void ListBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (suspendEvent)
            {
                return;
            }
            OnListChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public Account SelectedAccount { get { return listBox.SelectedItem as Account; } }

        private bool suspendEvent;

        public event EventHandler ListChanged;
        protected virtual void OnListChanged(EventArgs e)
        {
            if (ListChanged != null)
            {
                ListChanged(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private HighlightListBox listBox;

        private void InitializeComponent()
        {
            this.listBox = new HighlightListBox();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.ButtonBorderColor = System.Drawing.SystemColors.ControlDark;
            this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.listBox.FormattingEnabled = true;
            this.listBox.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(149)))), ((int)(((byte)(43)))));
            this.listBox.HighlightTextColor = System.Drawing.Color.MidnightBlue;
            this.listBox.ItemHeightMultiplier = 1.8F;
            this.listBox.Location = new System.Drawing.Point(0, 0);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(546, 497);
            this.listBox.TabIndex = 0;
            this.listBox.TextIndentMultiplier = 1.5F;
            // 
            // PersonSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listBox);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "PersonSelector";
            this.Size = new System.Drawing.Size(546, 522);
            this.ResumeLayout(false);
        }
    }
}
