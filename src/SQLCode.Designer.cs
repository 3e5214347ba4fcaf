namespace mcat {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    public class SQLCode {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SQLCode() {
        }
      
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("mcat.SQLCode", typeof(SQLCode).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string create_config_db {
            get {
                return ResourceManager.GetString("create_config_db", resourceCulture);
            }
        }
        
        public static string delete_config_entry {
            get {
                return ResourceManager.GetString("delete_config_entry", resourceCulture);
            }
        }
        
        public static string delete_media {
            get {
                return ResourceManager.GetString("delete_media", resourceCulture);
            }
        }
        
        public static string delete_media_tags {
            get {
                return ResourceManager.GetString("delete_media_tags", resourceCulture);
            }
        }
        
        public static string get_media_info {
            get {
                return ResourceManager.GetString("get_media_info", resourceCulture);
            }
        }

        public static string insert_config_entry {
            get {
                return ResourceManager.GetString("insert_config_entry", resourceCulture);
            }
        }
        
        public static string insert_config_mru {
            get {
                return ResourceManager.GetString("insert_config_mru", resourceCulture);
            }
        }
        
        public static string insert_config_option {
            get {
                return ResourceManager.GetString("insert_config_option", resourceCulture);
            }
        }
        
        public static string insert_media {
            get {
                return ResourceManager.GetString("insert_media", resourceCulture);
            }
        }
        
        public static string insert_media_tags {
            get {
                return ResourceManager.GetString("insert_media_tags", resourceCulture);
            }
        }
        
        public static string insert_scan_entry {
            get {
                return ResourceManager.GetString("insert_scan_entry", resourceCulture);
            }
        }
        
        public static string insert_test_data {
            get {
                return ResourceManager.GetString("insert_test_data", resourceCulture);
            }
        }

        public static string query_config_get_entry {
            get {
                return ResourceManager.GetString("query_config_get_entry", resourceCulture);
            }
        }
        
        public static string query_config_get_options {
            get {
                return ResourceManager.GetString("query_config_get_options", resourceCulture);
            }
        }
        
        public static string query_get_all_tags {
            get {
                return ResourceManager.GetString("query_get_all_tags", resourceCulture);
            }
        }
        
        public static string query_get_media {
            get {
                return ResourceManager.GetString("query_get_media", resourceCulture);
            }
        }
        
        public static string query_get_media_by_tag {
            get {
                return ResourceManager.GetString("query_get_media_by_tag", resourceCulture);
            }
        }

        public static string query_get_media_tags {
            get {
                return ResourceManager.GetString("query_get_media_tags", resourceCulture);
            }
        }
        
        public static string query_get_parent_scan_entry_id {
            get {
                return ResourceManager.GetString("query_get_parent_scan_entry_id", resourceCulture);
            }
        }
        
        public static string query_get_scan_entries_by_parent_id {
            get {
                return ResourceManager.GetString("query_get_scan_entries_by_parent_id", resourceCulture);
            }
        }

        public static string query_search {
            get {
                return ResourceManager.GetString("query_search", resourceCulture);
            }
        }
        
        public static string switch_temp_mediaid_to_permanent {
            get {
                return ResourceManager.GetString("switch_temp_mediaid_to_permanent", resourceCulture);
            }
        }
        
        public static string update_media_info {
            get {
                return ResourceManager.GetString("update_media_info", resourceCulture);
            }
        }

        public static string update_scan_entry_notes {
            get {
                return ResourceManager.GetString("update_scan_entry_notes", resourceCulture);
            }
        }

    }
}
