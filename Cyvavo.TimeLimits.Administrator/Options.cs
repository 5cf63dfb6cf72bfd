/*
 * Edits the single global option for the day that weekly limits start on. The combo box holds the
 * seven DayOfWeek values and displays each one as its localized day name. OnPageEnter selects the
 * value stored on the service. OK sends a new GlobalOptions through a privileged commit and goes
 * back only when that commit succeeds.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Common;


namespace Cyvavo.TimeLimits.Administrator {
    public partial class Options : PageTemplate {

        public Options() {

            InitializeComponent();

            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek))) {
                weekStartsOnCombo.Items.Add(day);                
            }

            // The items stay DayOfWeek values, so SelectedItem can be cast directly; this handler
            // changes only the text that is shown.
            weekStartsOnCombo.Format += new ListControlConvertEventHandler(WeekStartsOnCombo_Format);
        }

        void WeekStartsOnCombo_Format(object sender, ListControlConvertEventArgs e) {
            DayOfWeek day = (DayOfWeek)e.ListItem;
            e.Value = DateTimeFormatInfo.CurrentInfo.GetDayName(day);
        }

        public override void OnPageEnter(EventArgs e) {

            base.OnPageEnter(e);

            using (ServiceConnection connection = new ServiceConnection()) {

                GlobalOptions options = connection.Service.GetState().GlobalOptions;

                // The selection is reloaded every time the page is entered, so any unsaved choice
                // from an earlier visit is dropped.
                weekStartsOnCombo.SelectedItem = options.WeekStartsOn;
            }
            
        }

        private void okButton_Click(object sender, EventArgs e) {

            bool success = false;

            using (ServiceConnection connection = new ServiceConnection()) {
                // Only WeekStartsOn is set on this new GlobalOptions before it is sent.
                GlobalOptions options = new GlobalOptions();
                options.WeekStartsOn = (DayOfWeek)weekStartsOnCombo.SelectedItem;
                
                success = Browser.TryPrivilegedCommit(
                    delegate() { connection.Service.SetGlobalOptions(options); });
            }

            if (success) {
                Frame.GoBack();
            }

        }

        private void cancelButton_Click(object sender, EventArgs e) {
            Frame.GoBack();
        }
    }
}
