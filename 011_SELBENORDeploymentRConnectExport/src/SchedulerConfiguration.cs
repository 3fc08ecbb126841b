namespace SELBENOR.Deployment.RConnectExport
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/SchedulerActionDescription.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://tempuri.org/SchedulerActionDescription.xsd", IsNullable=false)]
    public class SchedulerConfiguration {
        
        private SchedulerConfigurationDatabase[] databaseField;
        
        private string dorrinexPathField;
        
        private string tenantField;
        
        private string tenantNameField;

        private string rConnectResourceConnectionTypeField;

        private string logfilePathField;

        /// <remarks/>
        public SchedulerConfiguration()
        {
            this.tenantField = "";
            this.tenantNameField = "";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Database")]
        public SchedulerConfigurationDatabase[] Database {
            get {
                return this.databaseField;
            }
            set {
                this.databaseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DorrinexPath {
            get {
                return this.dorrinexPathField;
            }
            set {
                this.dorrinexPathField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string Tenant {
            get {
                return this.tenantField;
            }
            set {
                this.tenantField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string TenantName {
            get {
                return this.tenantNameField;
            }
            set {
                this.tenantNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string RConnectResourceConnectionType {
            get {
                return this.rConnectResourceConnectionTypeField;
            }
            set {
                this.rConnectResourceConnectionTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LogfilePath {
            get {
                return this.logfilePathField;
            }
            set {
                this.logfilePathField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/SchedulerActionDescription.xsd")]
    public class SchedulerConfigurationDatabase {
        
        private string dbNameField;
        
        private string logicalNameField;
        
        private Task[] tasksField;
        
        /// <remarks/>
        public string dbName {
            get {
                return this.dbNameField;
            }
            set {
                this.dbNameField = value;
            }
        }
        
        /// <remarks/>
        public string logicalName {
            get {
                return this.logicalNameField;
            }
            set {
                this.logicalNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Task[] Tasks {
            get {
                return this.tasksField;
            }
            set {
                this.tasksField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/SchedulerActionDescription.xsd")]
    public class Task {
        
        private string nameField;
        
        private TaskProperty[] propertiesField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Property", IsNullable=false)]
        public TaskProperty[] Properties {
            get {
                return this.propertiesField;
            }
            set {
                this.propertiesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/SchedulerActionDescription.xsd")]
    public class TaskProperty {
        
        private string nameField;
        
        private string valueField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }    
}
