/*
 * Converts global options between the GlobalOptionsData DataSet and the GlobalOptions business
 * object. The data is kept in a single row keyed by OptionId 0. Only WeekStartsOn is carried
 * across, stored as the integer value of DayOfWeek.
 */
namespace Cyvavo.TimeLimits.Server {

    public class GlobalOptionsMap : IMap<GlobalOptionsData, Cyvavo.TimeLimits.Common.GlobalOptions> {

        private const int OptionId = 0;

        #region IMap<GlobalOptionsData,GlobalOptions> Members

        public Common.GlobalOptions ConvertToBizObject(GlobalOptionsData data) {
            if (data == null) {
                throw new System.ArgumentNullException("data");
            }

            var biz = new Common.GlobalOptions();
            // Expects the row that ConvertToData writes, so the key must stay 0 on both sides.
            GlobalOptionsData.OptionRow row = data.Option.FindByOptionId(OptionId);
            biz.WeekStartsOn = (System.DayOfWeek)row.WeekStartsOn;
            return biz;
        }

        public GlobalOptionsData ConvertToData(Common.GlobalOptions bizObject) {
            if (bizObject == null) {
                throw new System.ArgumentNullException("bizObject");
            }

            var data = new GlobalOptionsData();
            GlobalOptionsData.OptionRow row = data.Option.NewOptionRow();
            row.OptionId = OptionId;
            // Sunday is stored as 0 and Saturday as 6, so Monday, for example, is stored as 1.
            row.WeekStartsOn = (System.Int32)bizObject.WeekStartsOn;
            data.Option.AddOptionRow(row);

            return data;
        }

        public Cyvavo.TimeLimits.Common.GlobalOptions Default() {
            return new Common.GlobalOptions();
        }

        #endregion
    }
}
