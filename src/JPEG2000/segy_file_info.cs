#pragma warning disable 1591

namespace JPEG2000 {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class segy_file_info {
        
        private bounding_box bounding_boxField;
        
        private input_file_contents input_file_contentsField;
        
        /// <remarks/>
        public bounding_box bounding_box {
            get {
                return this.bounding_boxField;
            }
            set {
                this.bounding_boxField = value;
            }
        }
        
        /// <remarks/>
        public input_file_contents input_file_contents {
            get {
                return this.input_file_contentsField;
            }
            set {
                this.input_file_contentsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class bounding_box {
        
        private System.DateTime starttimeField;
        
        private System.DateTime endtimeField;
        
        private float minimum_trace_timeField;
        
        private float maximum_trace_timeField;
        
        private uint number_of_tracesField;
        
        /// <remarks/>
        public System.DateTime starttime {
            get {
                return this.starttimeField;
            }
            set {
                this.starttimeField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime endtime {
            get {
                return this.endtimeField;
            }
            set {
                this.endtimeField = value;
            }
        }
        
        /// <remarks/>
        public float minimum_trace_time {
            get {
                return this.minimum_trace_timeField;
            }
            set {
                this.minimum_trace_timeField = value;
            }
        }
        
        /// <remarks/>
        public float maximum_trace_time {
            get {
                return this.maximum_trace_timeField;
            }
            set {
                this.maximum_trace_timeField = value;
            }
        }
        
        /// <remarks/>
        public uint number_of_traces {
            get {
                return this.number_of_tracesField;
            }
            set {
                this.number_of_tracesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class input_file_contents {
        
        private segy_contents segy_contentsField;
        
        /// <remarks/>
        public segy_contents segy_contents {
            get {
                return this.segy_contentsField;
            }
            set {
                this.segy_contentsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class segy_contents {
        
        private binary_trace[] binary_traceField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("binary_trace")]
        public binary_trace[] binary_trace {
            get {
                return this.binary_traceField;
            }
            set {
                this.binary_traceField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class binary_trace {
        
        private short trace_id_codeField;
        
        private int water_depth_at_txField;
        
        private bool water_depth_at_txSpecifiedField;
        
        private int water_depth_at_rxField;
        
        private bool water_depth_at_rxSpecifiedField;
        
        private short subweathering_velocityField;
        
        private bool subweathering_velocitySpecifiedField;
        
        private double source_xField;
        
        private double source_yField;
        
        /// <remarks/>
        public short trace_id_code {
            get {
                return this.trace_id_codeField;
            }
            set {
                this.trace_id_codeField = value;
            }
        }
        
        /// <remarks/>
        public int water_depth_at_tx {
            get {
                return this.water_depth_at_txField;
            }
            set {
                this.water_depth_at_txField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool water_depth_at_txSpecified {
            get {
                return this.water_depth_at_txSpecifiedField;
            }
            set {
                this.water_depth_at_txSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        public int water_depth_at_rx {
            get {
                return this.water_depth_at_rxField;
            }
            set {
                this.water_depth_at_rxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool water_depth_at_rxSpecified {
            get {
                return this.water_depth_at_rxSpecifiedField;
            }
            set {
                this.water_depth_at_rxSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        public short subweathering_velocity {
            get {
                return this.subweathering_velocityField;
            }
            set {
                this.subweathering_velocityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool subweathering_velocitySpecified {
            get {
                return this.subweathering_velocitySpecifiedField;
            }
            set {
                this.subweathering_velocitySpecifiedField = value;
            }
        }
        
        /// <remarks/>
        public double source_x {
            get {
                return this.source_xField;
            }
            set {
                this.source_xField = value;
            }
        }
        
        /// <remarks/>
        public double source_y {
            get {
                return this.source_yField;
            }
            set {
                this.source_yField = value;
            }
        }
    }
}

#pragma warning restore 1591
