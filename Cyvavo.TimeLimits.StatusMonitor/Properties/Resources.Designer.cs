namespace Cyvavo.TimeLimits.StatusMonitor.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Эот класс был автоматически создан с помощью StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Cyvavo.TimeLimits.StatusMonitor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon Clock1 {
            get {
                object obj = ResourceManager.GetObject("Clock1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon Clock2 {
            get {
                object obj = ResourceManager.GetObject("Clock2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon Clock3 {
            get {
                object obj = ResourceManager.GetObject("Clock3", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon Clock4 {
            get {
                object obj = ResourceManager.GetObject("Clock4", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Now the parent computer will be locked until you ({0}) get more time, since you have hit zero time left..
        /// </summary>
        internal static string OutOfTimeTemplate {
            get {
                return ResourceManager.GetString("OutOfTimeTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на   You can {0} right now..
        /// </summary>
        internal static string SummaryLeftRightNow {
            get {
                return ResourceManager.GetString("SummaryLeftRightNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  You are out of time..
        /// </summary>
        internal static string SummaryOutOfTime {
            get {
                return ResourceManager.GetString("SummaryOutOfTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  Not limited right now..
        /// </summary>
        internal static string SummaryUnlimitedTimeAvailable {
            get {
                return ResourceManager.GetString("SummaryUnlimitedTimeAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} left.
        ///Context: {3}
        ///In: {1}
        ///Out: {2}.
        /// </summary>
        internal static string TipTemplate {
            get {
                return ResourceManager.GetString("TipTemplate", resourceCulture);
            }
        }
    }
}
