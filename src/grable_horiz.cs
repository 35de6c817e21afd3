#pragma warning disable 1591

namespace grable_horiz {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class horizontoplevel {
        
        private horizongroup[] groupField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("group")]
        public horizongroup[] group {
            get {
                return this.groupField;
            }
            set {
                this.groupField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class horizongroup {
        
        private string sourcesgyjp2fileField;
        
        private string groupnameField;
        
        private string versionField;
        
        private horizon[] horizonsField;
        
        private horizongroupPointmarkers[] pointmarkersField;
        
        private horizongroupFramedescription[] framedescriptionField;
        
        private tieLines tielineField;
        
        /// <remarks/>
        public string sourcesgyjp2file {
            get {
                return this.sourcesgyjp2fileField;
            }
            set {
                this.sourcesgyjp2fileField = value;
            }
        }
        
        /// <remarks/>
        public string groupname {
            get {
                return this.groupnameField;
            }
            set {
                this.groupnameField = value;
            }
        }
        
        /// <remarks/>
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("horizons")]
        public horizon[] horizons {
            get {
                return this.horizonsField;
            }
            set {
                this.horizonsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("pointmarkers")]
        public horizongroupPointmarkers[] pointmarkers {
            get {
                return this.pointmarkersField;
            }
            set {
                this.pointmarkersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("framedescription")]
        public horizongroupFramedescription[] framedescription {
            get {
                return this.framedescriptionField;
            }
            set {
                this.framedescriptionField = value;
            }
        }
        
        /// <remarks/>
        public tieLines tieline {
            get {
                return this.tielineField;
            }
            set {
                this.tielineField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class horizon {
        
        private string horizon_nameField;
        
        private string descriptionField;
        
        private string colorField;
        
        private string mapperField;
        
        private System.DateTime datecreatedField;
        
        private System.DateTime datemodifiedField;
        
        private horizonpick[] picksField;
        
        /// <remarks/>
        public string horizon_name {
            get {
                return this.horizon_nameField;
            }
            set {
                this.horizon_nameField = value;
            }
        }
        
        /// <remarks/>
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string color {
            get {
                return this.colorField;
            }
            set {
                this.colorField = value;
            }
        }
        
        /// <remarks/>
        public string mapper {
            get {
                return this.mapperField;
            }
            set {
                this.mapperField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datecreated {
            get {
                return this.datecreatedField;
            }
            set {
                this.datecreatedField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datemodified {
            get {
                return this.datemodifiedField;
            }
            set {
                this.datemodifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("picks")]
        public horizonpick[] picks {
            get {
                return this.picksField;
            }
            set {
                this.picksField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class horizonpick {
        
        private double xField;
        
        private double yField;
        
        private bool line_breakField;
        
        /// <remarks/>
        public double x {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }
        
        /// <remarks/>
        public double y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
            }
        }
        
        /// <remarks/>
        public bool line_break {
            get {
                return this.line_breakField;
            }
            set {
                this.line_breakField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class horizongroupPointmarkers {
        
        private double xtimeField;
        
        /// <remarks/>
        public double xtime {
            get {
                return this.xtimeField;
            }
            set {
                this.xtimeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class horizongroupFramedescription {
        
        private System.DateTime datecreatedField;
        
        private double xtimeminField;
        
        private double xtimemaxField;
        
        private double ytimeminField;
        
        private double ytimemaxField;
        
        private string descriptionField;
        
        /// <remarks/>
        public System.DateTime datecreated {
            get {
                return this.datecreatedField;
            }
            set {
                this.datecreatedField = value;
            }
        }
        
        /// <remarks/>
        public double xtimemin {
            get {
                return this.xtimeminField;
            }
            set {
                this.xtimeminField = value;
            }
        }
        
        /// <remarks/>
        public double xtimemax {
            get {
                return this.xtimemaxField;
            }
            set {
                this.xtimemaxField = value;
            }
        }
        
        /// <remarks/>
        public double ytimemin {
            get {
                return this.ytimeminField;
            }
            set {
                this.ytimeminField = value;
            }
        }
        
        /// <remarks/>
        public double ytimemax {
            get {
                return this.ytimemaxField;
            }
            set {
                this.ytimemaxField = value;
            }
        }
        
        /// <remarks/>
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tieLines {
        
        private double static_correctionmsecField;
        
        /// <remarks/>
        public double static_correctionmsec {
            get {
                return this.static_correctionmsecField;
            }
            set {
                this.static_correctionmsecField = value;
            }
        }
    }
}

#pragma warning restore 1591
