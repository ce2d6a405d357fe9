namespace CashHardware.glory.service {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class RBW100HVE200RomVerType {
        
        private string bV_GENERAL1Field;
        
        private string bV_GENERAL2Field;
        
        private string iPLField;
        
        private string bV_APField;
        
        private string bV_SNAPField;
        
        private string fPGAField;
        
        private string bV_PARAM1Field;
        
        private string bV_PARAM2Field;
        
        private string bV_SETTINGVALUEField;
        
        private string uN_OPALL1Field;
        
        private string uN_OPALL2Field;
        
        private string uN_GENERALField;
        
        private string uN_FUNCField;
        
        private string uN_CCField;
        
        private string uN_CMBField;
        
        private string mAIN_APField;
        
        private string cOLLECT_SERIALField;
        
        private string sPEC_INFOField;
        
        /// <remarks/>
        public string BV_GENERAL1 {
            get {
                return this.bV_GENERAL1Field;
            }
            set {
                this.bV_GENERAL1Field = value;
            }
        }
        
        /// <remarks/>
        public string BV_GENERAL2 {
            get {
                return this.bV_GENERAL2Field;
            }
            set {
                this.bV_GENERAL2Field = value;
            }
        }
        
        /// <remarks/>
        public string IPL {
            get {
                return this.iPLField;
            }
            set {
                this.iPLField = value;
            }
        }
        
        /// <remarks/>
        public string BV_AP {
            get {
                return this.bV_APField;
            }
            set {
                this.bV_APField = value;
            }
        }
        
        /// <remarks/>
        public string BV_SNAP {
            get {
                return this.bV_SNAPField;
            }
            set {
                this.bV_SNAPField = value;
            }
        }
        
        /// <remarks/>
        public string FPGA {
            get {
                return this.fPGAField;
            }
            set {
                this.fPGAField = value;
            }
        }
        
        /// <remarks/>
        public string BV_PARAM1 {
            get {
                return this.bV_PARAM1Field;
            }
            set {
                this.bV_PARAM1Field = value;
            }
        }
        
        /// <remarks/>
        public string BV_PARAM2 {
            get {
                return this.bV_PARAM2Field;
            }
            set {
                this.bV_PARAM2Field = value;
            }
        }

        /// <remarks/>
        public string BV_SETTINGVALUE {
            get {
                return this.bV_SETTINGVALUEField;
            }
            set {
                this.bV_SETTINGVALUEField = value;
            }
        }
        
        /// <remarks/>
        public string UN_OPALL1 {
            get {
                return this.uN_OPALL1Field;
            }
            set {
                this.uN_OPALL1Field = value;
            }
        }
        
        /// <remarks/>
        public string UN_OPALL2 {
            get {
                return this.uN_OPALL2Field;
            }
            set {
                this.uN_OPALL2Field = value;
            }
        }
        
        /// <remarks/>
        public string UN_GENERAL {
            get {
                return this.uN_GENERALField;
            }
            set {
                this.uN_GENERALField = value;
            }
        }
        
        /// <remarks/>
        public string UN_FUNC {
            get {
                return this.uN_FUNCField;
            }
            set {
                this.uN_FUNCField = value;
            }
        }
        
        /// <remarks/>
        public string UN_CC {
            get {
                return this.uN_CCField;
            }
            set {
                this.uN_CCField = value;
            }
        }
        
        /// <remarks/>
        public string UN_CMB {
            get {
                return this.uN_CMBField;
            }
            set {
                this.uN_CMBField = value;
            }
        }
        
        /// <remarks/>
        public string MAIN_AP {
            get {
                return this.mAIN_APField;
            }
            set {
                this.mAIN_APField = value;
            }
        }
        
        /// <remarks/>
        public string COLLECT_SERIAL {
            get {
                return this.cOLLECT_SERIALField;
            }
            set {
                this.cOLLECT_SERIALField = value;
            }
        }
        
        /// <remarks/>
        public string SPEC_INFO {
            get {
                return this.sPEC_INFOField;
            }
            set {
                this.sPEC_INFOField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class RBW100RomVerType {
        
        private string bV_GENERAL1Field;
        
        private string bV_GENERAL2Field;
        
        private string iPLField;
        
        private string bV_DLField;
        
        private string bV_APField;
        
        private string bV_PARAM1Field;
        
        private string bV_PARAM2Field;
        
        private string bV_FORMATField;
        
        private string pLD1Field;
        
        private string fPGA1Field;
        
        private string pLD2Field;
        
        private string fPGA2Field;
        
        private string uN_GENERALField;
        
        private string uN_FUNCField;
        
        private string uN_SERIALField;
        
        private string uN_CCField;
        
        private string uN_CMBField;
        
        private string mAIN_APField;
        
        private string cOLLECT_SERIALField;
        
        private string sPEC_INFOField;
        
        /// <remarks/>
        public string BV_GENERAL1 {
            get {
                return this.bV_GENERAL1Field;
            }
            set {
                this.bV_GENERAL1Field = value;
            }
        }
        
        /// <remarks/>
        public string BV_GENERAL2 {
            get {
                return this.bV_GENERAL2Field;
            }
            set {
                this.bV_GENERAL2Field = value;
            }
        }
        
        /// <remarks/>
        public string IPL {
            get {
                return this.iPLField;
            }
            set {
                this.iPLField = value;
            }
        }
        
        /// <remarks/>
        public string BV_DL {
            get {
                return this.bV_DLField;
            }
            set {
                this.bV_DLField = value;
            }
        }
        
        /// <remarks/>
        public string BV_AP {
            get {
                return this.bV_APField;
            }
            set {
                this.bV_APField = value;
            }
        }
        
        /// <remarks/>
        public string BV_PARAM1 {
            get {
                return this.bV_PARAM1Field;
            }
            set {
                this.bV_PARAM1Field = value;
            }
        }
        
        /// <remarks/>
        public string BV_PARAM2 {
            get {
                return this.bV_PARAM2Field;
            }
            set {
                this.bV_PARAM2Field = value;
            }
        }
        
        /// <remarks/>
        public string BV_FORMAT {
            get {
                return this.bV_FORMATField;
            }
            set {
                this.bV_FORMATField = value;
            }
        }
        
        /// <remarks/>
        public string PLD1 {
            get {
                return this.pLD1Field;
            }
            set {
                this.pLD1Field = value;
            }
        }
        
        /// <remarks/>
        public string FPGA1 {
            get {
                return this.fPGA1Field;
            }
            set {
                this.fPGA1Field = value;
            }
        }
        
        /// <remarks/>
        public string PLD2 {
            get {
                return this.pLD2Field;
            }
            set {
                this.pLD2Field = value;
            }
        }
        
        /// <remarks/>
        public string FPGA2 {
            get {
                return this.fPGA2Field;
            }
            set {
                this.fPGA2Field = value;
            }
        }
        
        /// <remarks/>
        public string UN_GENERAL {
            get {
                return this.uN_GENERALField;
            }
            set {
                this.uN_GENERALField = value;
            }
        }
        
        /// <remarks/>
        public string UN_FUNC {
            get {
                return this.uN_FUNCField;
            }
            set {
                this.uN_FUNCField = value;
            }
        }
        
        /// <remarks/>
        public string UN_SERIAL {
            get {
                return this.uN_SERIALField;
            }
            set {
                this.uN_SERIALField = value;
            }
        }
        
        /// <remarks/>
        public string UN_CC {
            get {
                return this.uN_CCField;
            }
            set {
                this.uN_CCField = value;
            }
        }
        
        /// <remarks/>
        public string UN_CMB {
            get {
                return this.uN_CMBField;
            }
            set {
                this.uN_CMBField = value;
            }
        }
        
        /// <remarks/>
        public string MAIN_AP {
            get {
                return this.mAIN_APField;
            }
            set {
                this.mAIN_APField = value;
            }
        }
        
        /// <remarks/>
        public string COLLECT_SERIAL {
            get {
                return this.cOLLECT_SERIALField;
            }
            set {
                this.cOLLECT_SERIALField = value;
            }
        }
        
        /// <remarks/>
        public string SPEC_INFO {
            get {
                return this.sPEC_INFOField;
            }
            set {
                this.sPEC_INFOField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class RBG200RomVerType {
        
        private string upperUnitField;
        
        private string bVUnitField;
        
        private string iFBoardField;
        
        private string lowerUnitField;
        
        /// <remarks/>
        public string UpperUnit {
            get {
                return this.upperUnitField;
            }
            set {
                this.upperUnitField = value;
            }
        }
        
        /// <remarks/>
        public string BVUnit {
            get {
                return this.bVUnitField;
            }
            set {
                this.bVUnitField = value;
            }
        }
        
        /// <remarks/>
        public string IFBoard {
            get {
                return this.iFBoardField;
            }
            set {
                this.iFBoardField = value;
            }
        }
        
        /// <remarks/>
        public string LowerUnit {
            get {
                return this.lowerUnitField;
            }
            set {
                this.lowerUnitField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class RZ100RomVerType {
        
        private string uP_APLField;
        
        private string eSCROWField;
        
        private string bV_CONTROLField;
        
        private string bV_DLField;
        
        private string bV_SETField;
        
        private string bV_FORMATField;
        
        private string bV_PLDField;
        
        private string lOW_APLField;
        
        private string cST1Field;
        
        private string cST2Field;
        
        private string cST3Field;
        
        private string cST4Field;
        
        private string cST5Field;
        
        private string cST6Field;
        
        private string cST7Field;
        
        private string cST8Field;
        
        private string cOLLECTField;
        
        /// <remarks/>
        public string UP_APL {
            get {
                return this.uP_APLField;
            }
            set {
                this.uP_APLField = value;
            }
        }
        
        /// <remarks/>
        public string ESCROW {
            get {
                return this.eSCROWField;
            }
            set {
                this.eSCROWField = value;
            }
        }
        
        /// <remarks/>
        public string BV_CONTROL {
            get {
                return this.bV_CONTROLField;
            }
            set {
                this.bV_CONTROLField = value;
            }
        }
        
        /// <remarks/>
        public string BV_DL {
            get {
                return this.bV_DLField;
            }
            set {
                this.bV_DLField = value;
            }
        }
        
        /// <remarks/>
        public string BV_SET {
            get {
                return this.bV_SETField;
            }
            set {
                this.bV_SETField = value;
            }
        }
        
        /// <remarks/>
        public string BV_FORMAT {
            get {
                return this.bV_FORMATField;
            }
            set {
                this.bV_FORMATField = value;
            }
        }
        
        /// <remarks/>
        public string BV_PLD {
            get {
                return this.bV_PLDField;
            }
            set {
                this.bV_PLDField = value;
            }
        }
        
        /// <remarks/>
        public string LOW_APL {
            get {
                return this.lOW_APLField;
            }
            set {
                this.lOW_APLField = value;
            }
        }
        
        /// <remarks/>
        public string CST1 {
            get {
                return this.cST1Field;
            }
            set {
                this.cST1Field = value;
            }
        }
        
        /// <remarks/>
        public string CST2 {
            get {
                return this.cST2Field;
            }
            set {
                this.cST2Field = value;
            }
        }
        
        /// <remarks/>
        public string CST3 {
            get {
                return this.cST3Field;
            }
            set {
                this.cST3Field = value;
            }
        }
        
        /// <remarks/>
        public string CST4 {
            get {
                return this.cST4Field;
            }
            set {
                this.cST4Field = value;
            }
        }
        
        /// <remarks/>
        public string CST5 {
            get {
                return this.cST5Field;
            }
            set {
                this.cST5Field = value;
            }
        }
        
        /// <remarks/>
        public string CST6 {
            get {
                return this.cST6Field;
            }
            set {
                this.cST6Field = value;
            }
        }
        
        /// <remarks/>
        public string CST7 {
            get {
                return this.cST7Field;
            }
            set {
                this.cST7Field = value;
            }
        }
        
        /// <remarks/>
        public string CST8 {
            get {
                return this.cST8Field;
            }
            set {
                this.cST8Field = value;
            }
        }
        
        /// <remarks/>
        public string COLLECT {
            get {
                return this.cOLLECTField;
            }
            set {
                this.cOLLECTField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class RZ50RomVerType {
        
        private string uP_APLField;
        
        private string bV_CONTROLField;
        
        private string bV_DLField;
        
        private string bV_SETField;
        
        private string bV_FORMATField;
        
        private string bV_PLDField;
        
        private string lOW_APLField;
        
        private string cST2Field;
        
        private string cST4Field;
        
        private string cST6Field;
        
        private string cST8Field;
        
        private string cOLLECTField;
        
        /// <remarks/>
        public string UP_APL {
            get {
                return this.uP_APLField;
            }
            set {
                this.uP_APLField = value;
            }
        }
        
        /// <remarks/>
        public string BV_CONTROL {
            get {
                return this.bV_CONTROLField;
            }
            set {
                this.bV_CONTROLField = value;
            }
        }
        
        /// <remarks/>
        public string BV_DL {
            get {
                return this.bV_DLField;
            }
            set {
                this.bV_DLField = value;
            }
        }
        
        /// <remarks/>
        public string BV_SET {
            get {
                return this.bV_SETField;
            }
            set {
                this.bV_SETField = value;
            }
        }
        
        /// <remarks/>
        public string BV_FORMAT {
            get {
                return this.bV_FORMATField;
            }
            set {
                this.bV_FORMATField = value;
            }
        }
        
        /// <remarks/>
        public string BV_PLD {
            get {
                return this.bV_PLDField;
            }
            set {
                this.bV_PLDField = value;
            }
        }
        
        /// <remarks/>
        public string LOW_APL {
            get {
                return this.lOW_APLField;
            }
            set {
                this.lOW_APLField = value;
            }
        }
        
        /// <remarks/>
        public string CST2 {
            get {
                return this.cST2Field;
            }
            set {
                this.cST2Field = value;
            }
        }
        
        /// <remarks/>
        public string CST4 {
            get {
                return this.cST4Field;
            }
            set {
                this.cST4Field = value;
            }
        }
        
        /// <remarks/>
        public string CST6 {
            get {
                return this.cST6Field;
            }
            set {
                this.cST6Field = value;
            }
        }
        
        /// <remarks/>
        public string CST8 {
            get {
                return this.cST8Field;
            }
            set {
                this.cST8Field = value;
            }
        }
        
        /// <remarks/>
        public string COLLECT {
            get {
                return this.cOLLECTField;
            }
            set {
                this.cOLLECTField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class RCW8XRomVerType {
        
        private string apField;
        
        private string bvField;
        
        private string bootField;
        
        private string iPLField;
        
        private string fPGAField;
        
        /// <remarks/>
        public string AP {
            get {
                return this.apField;
            }
            set {
                this.apField = value;
            }
        }
        
        /// <remarks/>
        public string BV {
            get {
                return this.bvField;
            }
            set {
                this.bvField = value;
            }
        }
        
        /// <remarks/>
        public string Boot {
            get {
                return this.bootField;
            }
            set {
                this.bootField = value;
            }
        }
        
        /// <remarks/>
        public string IPL {
            get {
                return this.iPLField;
            }
            set {
                this.iPLField = value;
            }
        }
        
        /// <remarks/>
        public string FPGA {
            get {
                return this.fPGAField;
            }
            set {
                this.fPGAField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class RBW10RomVerType {
        
        private string apField;
        
        private string bVControlField;
        
        private string bVDownloadField;
        
        private string bVSettingField;
        
        private string bVFormatField;
        
        private string bVPLDField;
        
        private string bootField;
        
        private string iPLField;
        
        private string fPGAField;
        
        /// <remarks/>
        public string AP {
            get {
                return this.apField;
            }
            set {
                this.apField = value;
            }
        }
        
        /// <remarks/>
        public string BVControl {
            get {
                return this.bVControlField;
            }
            set {
                this.bVControlField = value;
            }
        }
        
        /// <remarks/>
        public string BVDownload {
            get {
                return this.bVDownloadField;
            }
            set {
                this.bVDownloadField = value;
            }
        }
        
        /// <remarks/>
        public string BVSetting {
            get {
                return this.bVSettingField;
            }
            set {
                this.bVSettingField = value;
            }
        }
        
        /// <remarks/>
        public string BVFormat {
            get {
                return this.bVFormatField;
            }
            set {
                this.bVFormatField = value;
            }
        }
        
        /// <remarks/>
        public string BVPLD {
            get {
                return this.bVPLDField;
            }
            set {
                this.bVPLDField = value;
            }
        }
        
        /// <remarks/>
        public string Boot {
            get {
                return this.bootField;
            }
            set {
                this.bootField = value;
            }
        }
        
        /// <remarks/>
        public string IPL {
            get {
                return this.iPLField;
            }
            set {
                this.iPLField = value;
            }
        }
        
        /// <remarks/>
        public string FPGA {
            get {
                return this.fPGAField;
            }
            set {
                this.fPGAField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class RomVersionResponseType {
        
        private string idField;
        
        private string seqNoField;
        
        private string userField;
        
        private string cUTEField;
        
        private string kERNELField;
        
        private string uBOOTField;
        
        private string sUBCPUField;
        
        private RBW10RomVerType rBW10Field;
        
        private RCW8XRomVerType rCW8XField;
        
        private RZ50RomVerType rZ50Field;
        
        private RZ100RomVerType rZ100Field;
        
        private RBG200RomVerType rBG200Field;
        
        private RBW100RomVerType rBW100Field;
        
        private RBW100HVE200RomVerType rBW100HVE200Field;
        
        private RCW100RomVerType rCW100Field;

        private string resultField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string SeqNo {
            get {
                return this.seqNoField;
            }
            set {
                this.seqNoField = value;
            }
        }
        
        /// <remarks/>
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        /// <remarks/>
        public string CUTE {
            get {
                return this.cUTEField;
            }
            set {
                this.cUTEField = value;
            }
        }
        
        /// <remarks/>
        public string KERNEL {
            get {
                return this.kERNELField;
            }
            set {
                this.kERNELField = value;
            }
        }
        
        /// <remarks/>
        public string UBOOT {
            get {
                return this.uBOOTField;
            }
            set {
                this.uBOOTField = value;
            }
        }
        
        /// <remarks/>
        public string SUBCPU {
            get {
                return this.sUBCPUField;
            }
            set {
                this.sUBCPUField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RBW10RomVerType RBW10 {
            get {
                return this.rBW10Field;
            }
            set {
                this.rBW10Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RCW8XRomVerType RCW8X {
            get {
                return this.rCW8XField;
            }
            set {
                this.rCW8XField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RZ50RomVerType RZ50 {
            get {
                return this.rZ50Field;
            }
            set {
                this.rZ50Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RZ100RomVerType RZ100 {
            get {
                return this.rZ100Field;
            }
            set {
                this.rZ100Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RBG200RomVerType RBG200 {
            get {
                return this.rBG200Field;
            }
            set {
                this.rBG200Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RBW100RomVerType RBW100 {
            get {
                return this.rBW100Field;
            }
            set {
                this.rBW100Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RBW100HVE200RomVerType RBW100HVE200 {
            get {
                return this.rBW100HVE200Field;
            }
            set {
                this.rBW100HVE200Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RCW100RomVerType RCW100 {
            get {
                return this.rCW100Field;
            }
            set {
                this.rCW100Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="integer")]
        public string result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class RomVersionRequestType {
        
        private string idField;
        
        private string seqNoField;
        
        private string sessionIDField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string SeqNo {
            get {
                return this.seqNoField;
            }
            set {
                this.seqNoField = value;
            }
        }
        
        /// <remarks/>
        public string SessionID {
            get {
                return this.sessionIDField;
            }
            set {
                this.sessionIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class LogoutUserResponseType {
        
        private string idField;
        
        private string seqNoField;
        
        private string userField;

        private string resultField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string SeqNo {
            get {
                return this.seqNoField;
            }
            set {
                this.seqNoField = value;
            }
        }
        
        /// <remarks/>
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="integer")]
        public string result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class LogoutUserRequestType {
        
        private string idField;
        
        private string seqNoField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string SeqNo {
            get {
                return this.seqNoField;
            }
            set {
                this.seqNoField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class LoginUserResponseType {
        
        private string idField;
        
        private string seqNoField;
        
        private string userField;

        private string resultField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string SeqNo {
            get {
                return this.seqNoField;
            }
            set {
                this.seqNoField = value;
            }
        }
        
        /// <remarks/>
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="integer")]
        public string result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class LoginUserRequestType {
        
        private string idField;
        
        private string seqNoField;
        
        private string userField;

        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string SeqNo {
            get {
                return this.seqNoField;
            }
            set {
                this.seqNoField = value;
            }
        }
        
        /// <remarks/>
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class EventNotificationStatusType {
        private string comStatusField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ComStatus {
            get {
                return this.comStatusField;
            }
            set {
                this.comStatusField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class EventNotificationStatusResponseType {
        
        private string idField;
        
        private string seqNoField;
        
        private string userField;
        
        private EventNotificationStatusType statusField;

        private string resultField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string SeqNo {
            get {
                return this.seqNoField;
            }
            set {
                this.seqNoField = value;
            }
        }
        
        /// <remarks/>
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EventNotificationStatusType Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="integer")]
        public string result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class EventNotificationStatusRequestType {
        
        private string idField;
        
        private string seqNoField;
        
        private string sessionIDField;
        
        private string urlField;

        private string portField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string SeqNo {
            get {
                return this.seqNoField;
            }
            set {
                this.seqNoField = value;
            }
        }
        
        /// <remarks/>
        public string SessionID {
            get {
                return this.sessionIDField;
            }
            set {
                this.sessionIDField = value;
            }
        }
        
        /// <remarks/>
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class UnRegisterEventResponseType {
        
        private string idField;
        
        private string seqNoField;
        
        private string userField;

        private string resultField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string SeqNo {
            get {
                return this.seqNoField;
            }
            set {
                this.seqNoField = value;
            }
        }
        
        /// <remarks/>
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="integer")]
        public string result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class UnRegisterEventRequestType {
        
        private string idField;
        
        private string seqNoField;
        
        private string sessionIDField;
        
        private string urlField;

        private string portField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string SeqNo {
            get {
                return this.seqNoField;
            }
            set {
                this.seqNoField = value;
            }
        }
        
        /// <remarks/>
        public string SessionID {
            get {
                return this.sessionIDField;
            }
            set {
                this.sessionIDField = value;
            }
        }

        /// <remarks/>
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.glory.co.jp/bruebox.xsd")]
    public partial class RegisterEventResponseType {
        
        private string idField;
        
        private string seqNoField;
        
        private string userField;

        private string resultField;
        
        /// <remarks/>
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string SeqNo {
            get {
                return this.seqNoField;
            }
            set {
                this.seqNoField = value;
            }
        }
        
        /// <remarks/>
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="integer")]
        public string result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
    }
}
