#pragma warning disable 1591

namespace CarregamentoAPI.RedirectAPI {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Service1Soap", Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WSBase))]
    public partial class Service1 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback AskRechargeOperationCompleted;
        
        private System.Threading.SendOrPostCallback TransferInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback setRechargeOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public Service1() {
            this.Url = global::CarregamentoAPI.Properties.Settings.Default.CarregamentoAPI_RedirectAPI_Service1;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event AskRechargeCompletedEventHandler AskRechargeCompleted;
        
        /// <remarks/>
        public event TransferInfoCompletedEventHandler TransferInfoCompleted;
        
        /// <remarks/>
        public event setRechargeCompletedEventHandler setRechargeCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AskRecharge", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Result AskRecharge(int valor, long processo, int tipoutilizador, string Identificador, string telemovel) {
            object[] results = this.Invoke("AskRecharge", new object[] {
                        valor,
                        processo,
                        tipoutilizador,
                        Identificador,
                        telemovel});
            return ((Result)(results[0]));
        }
        
        /// <remarks/>
        public void AskRechargeAsync(int valor, long processo, int tipoutilizador, string Identificador, string telemovel) {
            this.AskRechargeAsync(valor, processo, tipoutilizador, Identificador, telemovel, null);
        }
        
        /// <remarks/>
        public void AskRechargeAsync(int valor, long processo, int tipoutilizador, string Identificador, string telemovel, object userState) {
            if ((this.AskRechargeOperationCompleted == null)) {
                this.AskRechargeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAskRechargeOperationCompleted);
            }
            this.InvokeAsync("AskRecharge", new object[] {
                        valor,
                        processo,
                        tipoutilizador,
                        Identificador,
                        telemovel}, this.AskRechargeOperationCompleted, userState);
        }
        
        private void OnAskRechargeOperationCompleted(object arg) {
            if ((this.AskRechargeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AskRechargeCompleted(this, new AskRechargeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/TransferInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Result TransferInfo(WSPlanoCC plano) {
            object[] results = this.Invoke("TransferInfo", new object[] {
                        plano});
            return ((Result)(results[0]));
        }
        
        /// <remarks/>
        public void TransferInfoAsync(WSPlanoCC plano) {
            this.TransferInfoAsync(plano, null);
        }
        
        /// <remarks/>
        public void TransferInfoAsync(WSPlanoCC plano, object userState) {
            if ((this.TransferInfoOperationCompleted == null)) {
                this.TransferInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransferInfoOperationCompleted);
            }
            this.InvokeAsync("TransferInfo", new object[] {
                        plano}, this.TransferInfoOperationCompleted, userState);
        }
        
        private void OnTransferInfoOperationCompleted(object arg) {
            if ((this.TransferInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TransferInfoCompleted(this, new TransferInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/setRecharge", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int setRecharge(int valor, long processo, int tipoutilizador, string transactionid, string modocarregamento) {
            object[] results = this.Invoke("setRecharge", new object[] {
                        valor,
                        processo,
                        tipoutilizador,
                        transactionid,
                        modocarregamento});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void setRechargeAsync(int valor, long processo, int tipoutilizador, string transactionid, string modocarregamento) {
            this.setRechargeAsync(valor, processo, tipoutilizador, transactionid, modocarregamento, null);
        }
        
        /// <remarks/>
        public void setRechargeAsync(int valor, long processo, int tipoutilizador, string transactionid, string modocarregamento, object userState) {
            if ((this.setRechargeOperationCompleted == null)) {
                this.setRechargeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetRechargeOperationCompleted);
            }
            this.InvokeAsync("setRecharge", new object[] {
                        valor,
                        processo,
                        tipoutilizador,
                        transactionid,
                        modocarregamento}, this.setRechargeOperationCompleted, userState);
        }
        
        private void OnsetRechargeOperationCompleted(object arg) {
            if ((this.setRechargeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setRechargeCompleted(this, new setRechargeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if ((((url == null) 
                        || (url == string.Empty)) 
                        || (url.Length < 1))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            else {
                return false;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Result {
        
        private bool okField;
        
        private string messageField;
        
        private bool cancelField;
        
        private object dadosField;
        
        /// <remarks/>
        public bool Ok {
            get {
                return this.okField;
            }
            set {
                this.okField = value;
            }
        }
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        /// <remarks/>
        public bool Cancel {
            get {
                return this.cancelField;
            }
            set {
                this.cancelField = value;
            }
        }
        
        /// <remarks/>
        public object Dados {
            get {
                return this.dadosField;
            }
            set {
                this.dadosField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EntityWrapperOfPlanoCC))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WSPlanoCC))]
    public abstract partial class WSBase {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WSPlanoCC))]
    public partial class EntityWrapperOfPlanoCC : WSBase {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class WSPlanoCC : EntityWrapperOfPlanoCC {
        private long iDField;
        
        private System.DateTime dataField;
        
        private string descricaoField;
        
        private bool igonarField;
        
        private bool isSaldoInicialField;
        
        private int mesField;
        
        private string pCField;
        
        private long refDocumentoField;
        
        private long refFechoCaixaField;
        
        private long refPlanoField;
        
        private System.DateTime uPDField;
        
        private string uSRField;
        
        private decimal valorField;
        
        /// <remarks/>
        public long ID {
            get {
                return this.iDField;
            }
            set {
                this.iDField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
        
        /// <remarks/>
        public string Descricao {
            get {
                return this.descricaoField;
            }
            set {
                this.descricaoField = value;
            }
        }
        
        /// <remarks/>
        public bool Igonar {
            get {
                return this.igonarField;
            }
            set {
                this.igonarField = value;
            }
        }
        
        /// <remarks/>
        public bool IsSaldoInicial {
            get {
                return this.isSaldoInicialField;
            }
            set {
                this.isSaldoInicialField = value;
            }
        }
        
        /// <remarks/>
        public int Mes {
            get {
                return this.mesField;
            }
            set {
                this.mesField = value;
            }
        }
        
        /// <remarks/>
        public string PC {
            get {
                return this.pCField;
            }
            set {
                this.pCField = value;
            }
        }
        
        /// <remarks/>
        public long refDocumento {
            get {
                return this.refDocumentoField;
            }
            set {
                this.refDocumentoField = value;
            }
        }
        
        /// <remarks/>
        public long refFechoCaixa {
            get {
                return this.refFechoCaixaField;
            }
            set {
                this.refFechoCaixaField = value;
            }
        }
        
        /// <remarks/>
        public long refPlano {
            get {
                return this.refPlanoField;
            }
            set {
                this.refPlanoField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime UPD {
            get {
                return this.uPDField;
            }
            set {
                this.uPDField = value;
            }
        }
        
        /// <remarks/>
        public string USR {
            get {
                return this.uSRField;
            }
            set {
                this.uSRField = value;
            }
        }
        
        /// <remarks/>
        public decimal Valor {
            get {
                return this.valorField;
            }
            set {
                this.valorField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
    public delegate void AskRechargeCompletedEventHandler(object sender, AskRechargeCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AskRechargeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AskRechargeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Result Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Result)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
    public delegate void TransferInfoCompletedEventHandler(object sender, TransferInfoCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TransferInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal TransferInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Result Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Result)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
    public delegate void setRechargeCompletedEventHandler(object sender, setRechargeCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class setRechargeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal setRechargeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
