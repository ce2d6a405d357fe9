/*
 * Holds the outcome of asynchronous web-service calls, one class per operation. Each instance
 * takes the returned values as an object array, plus the error, cancel flag and user state passed
 * to AsyncCompletedEventArgs. Result exposes element 0 of that array, cast to the operation's
 * return type. Every Result getter first calls RaiseExceptionIfNecessary, so a failed or cancelled
 * call throws instead of handing back data. The classes share no state; each instance keeps its
 * own reference to the array it was built with, and Result is recomputed on every read rather than
 * cached.
 */
namespace Tester2.S3WS {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetImagemUtilizadorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the caller's array by reference, not as a copy, so later writes to that array by
        /// its creator show up in Result.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Internal, so only code in this assembly can build it; the exception, cancelled flag and
        /// userState go to the base class, which answers Error, Cancelled and UserState.
        /// </summary>
        internal GetImagemUtilizadorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Reads results[0] as a byte array; a null element yields null and an empty array yields
        /// zero bytes, so callers must handle both.
        /// </summary>
        public byte[] Result {
            get {
                // Throws TargetInvocationException wrapping Error when Error is set, else
                // InvalidOperationException when Cancelled is true; only a call that succeeded and
                // was not cancelled reaches the cast below.
                this.RaiseExceptionIfNecessary();
                // Throws InvalidCastException if element 0 is not a byte array;
                // NullReferenceException if results itself is null; IndexOutOfRangeException if
                // results is empty.
                return ((byte[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllCicloCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Element 0 is expected to be a WSCiclo array; any further elements are never read.
        /// </summary>
        private object[] results;
        internal GetAllCicloCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Example: built with new object[] { new WSCiclo[0] }, no error and not cancelled, this
        /// returns an empty array rather than null.
        /// </summary>
        public WSCiclo[] Result {
            get {
                // Runs before indexing, so if a failed call left results null, callers would see
                // the wrapped error rather than a NullReferenceException.
                this.RaiseExceptionIfNecessary();
                return ((WSCiclo[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllZonasCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Same single-slot layout as the other args types here: the value sits at index 0.
        /// </summary>
        private object[] results;
        internal GetAllZonasCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Each read repeats the error check and the cast, so reading Result twice after a failure
        /// throws twice.
        /// </summary>
        public WSZona[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                // A null element 0 casts to null without error, so an empty list and a missing
                // list look different to the handler.
                return ((WSZona[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllRegimeEnsinoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Reference to the returned values; nothing here checks its length.
        /// </summary>
        private object[] results;
        internal GetAllRegimeEnsinoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns whatever array sits in slot 0, cast to WSRegimeEnsino[]; the getter never
        /// filters or sorts its entries.
        /// </summary>
        public WSRegimeEnsino[] Result {
            get {
                // Must stay ahead of the cast: removing it would let a cancelled call return stale
                // or null data silently.
                this.RaiseExceptionIfNecessary();
                return ((WSRegimeEnsino[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllDisciplinaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Stored as object[] so one constructor shape fits every operation; only the Result getter
        /// knows the element type.
        /// </summary>
        private object[] results;
        internal GetAllDisciplinaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// A WSDisciplina[] result; the cast fails with InvalidCastException if slot 0 holds a
        /// different array type.
        /// </summary>
        public WSDisciplina[] Result {
            get {
                // When Error and Cancelled are both set, Error wins: TargetInvocationException is
                // thrown, not InvalidOperationException.
                this.RaiseExceptionIfNecessary();
                return ((WSDisciplina[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllEscalaoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Same array the constructor received; this class never writes to it again.
        /// </summary>
        private object[] results;
        internal GetAllEscalaoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns slot 0 typed as WSEscalao[]; GetListaEscaloesCompletedEventArgs exposes the same
        /// type through a separate class.
        /// </summary>
        public WSEscalao[] Result {
            get {
                // Throws on failure or cancellation; the original exception is reachable through
                // InnerException of the TargetInvocationException.
                this.RaiseExceptionIfNecessary();
                return ((WSEscalao[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllFamiliaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The only instance field; the base class keeps the remaining constructor arguments.
        /// </summary>
        private object[] results;
        internal GetAllFamiliaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Cast from object to WSFamilia[]; there is no conversion, so the element must already be
        /// that exact array type or one derived from it.
        /// </summary>
        public WSFamilia[] Result {
            get {
                // Guards the indexing below, so handlers should check Error or Cancelled first, or
                // catch, before reading Result.
                this.RaiseExceptionIfNecessary();
                return ((WSFamilia[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllPostoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Kept as given; a null array is accepted here and only fails later, inside Result.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Argument order is results, exception, cancelled, userState, matching every other
        /// constructor in this namespace.
        /// </summary>
        internal GetAllPostoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Yields the WSPosto array from slot 0, or null if that slot is null.
        /// </summary>
        public WSPosto[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSPosto[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllHorarioCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The returned values from the call, with slot 0 holding the WSHorario array.
        /// </summary>
        private object[] results;
        internal GetAllHorarioCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Contrast with GetHorarioCompletedEventArgs, which reads a single WSHorario from the same
        /// slot rather than an array.
        /// </summary>
        public WSHorario[] Result {
            get {
                // A cancelled call raises InvalidOperationException here even if results holds
                // data.
                this.RaiseExceptionIfNecessary();
                return ((WSHorario[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllSalaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 is cast to WSSala[]; other slots are never read.
        /// </summary>
        private object[] results;
        internal GetAllSalaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns an array of WSSala; GetSala and GetSalaByExternalID return a single WSSala
        /// instead.
        /// </summary>
        public WSSala[] Result {
            get {
                // Check first, cast second: the order keeps failures from surfacing as cast or
                // index errors.
                this.RaiseExceptionIfNecessary();
                return ((WSSala[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllTurmaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Array reference shared with the creator of this object.
        /// </summary>
        private object[] results;
        internal GetAllTurmaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Example: results holding a three-element WSTurma array gives Result.Length of 3.
        /// </summary>
        public WSTurma[] Result {
            get {
                // Rethrows the stored error wrapped in TargetInvocationException, so the stack
                // trace of the inner exception still points at the original failure.
                this.RaiseExceptionIfNecessary();
                return ((WSTurma[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllUtilizadorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the raw values; the typed view comes only through Result.
        /// </summary>
        private object[] results;
        internal GetAllUtilizadorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns WSUtilizador[]; for the reduced WSSimpleUser records,
        /// GetAllUtilizadorInfoCompletedEventArgs is the matching type.
        /// </summary>
        public WSUtilizador[] Result {
            get {
                // Skipping this call would let a failed request return whatever is in results,
                // including null.
                this.RaiseExceptionIfNecessary();
                return ((WSUtilizador[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllUtilizadorInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 is expected to carry a WSSimpleUser array.
        /// </summary>
        private object[] results;
        internal GetAllUtilizadorInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// The element type here is WSSimpleUser, not WSUtilizador, so handlers written for
        /// GetAllUtilizador results cannot reuse this cast.
        /// </summary>
        public WSSimpleUser[] Result {
            get {
                // Throws when Error is non-null or Cancelled is true; otherwise it returns and the
                // cast proceeds.
                this.RaiseExceptionIfNecessary();
                return ((WSSimpleUser[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllGrupoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the returned values; slot 0 is a WSUtilizadorGrupo array.
        /// </summary>
        private object[] results;
        internal GetAllGrupoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// The same element type as GetAllUtilizadorGrupoCompletedEventArgs.Result, but the two
        /// classes are unrelated types, so one cannot be passed where the other is expected.
        /// </summary>
        public WSUtilizadorGrupo[] Result {
            get {
                // Same guard as every Result getter here: error first, then cancellation.
                this.RaiseExceptionIfNecessary();
                return ((WSUtilizadorGrupo[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllUtilizadorGrupoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Reference kept without copying or validation.
        /// </summary>
        private object[] results;
        internal GetAllUtilizadorGrupoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Yields WSUtilizadorGrupo[] from slot 0; a zero-length array is returned as is.
        /// </summary>
        public WSUtilizadorGrupo[] Result {
            get {
                // Exceptions from this check carry no details of the results array.
                this.RaiseExceptionIfNecessary();
                return ((WSUtilizadorGrupo[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAllRefeitorioCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Returned values for the WSRefeitorio array operation.
        /// </summary>
        private object[] results;
        internal GetAllRefeitorioCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Casts slot 0 to WSRefeitorio[]; null stays null.
        /// </summary>
        public WSRefeitorio[] Result {
            get {
                // Must run before the index, for the reasons shared by every getter in this
                // namespace.
                this.RaiseExceptionIfNecessary();
                return ((WSRefeitorio[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAnoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 holds one WSAno object, not an array.
        /// </summary>
        private object[] results;
        internal GetAnoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Single-object result: a null element means the call returned no object, and the getter
        /// passes that null through.
        /// </summary>
        public WSAno Result {
            get {
                // Throws instead of returning when the call failed or was cancelled.
                this.RaiseExceptionIfNecessary();
                return ((WSAno)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetCicloCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The field holds one WSCiclo in slot 0.
        /// </summary>
        private object[] results;
        internal GetCicloCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns a single WSCiclo; compare GetAllCicloCompletedEventArgs, which returns an array
        /// of them.
        /// </summary>
        public WSCiclo Result {
            get {
                // Check precedes the cast so a wrapped error, not an InvalidCastException, reports
                // a failed call.
                this.RaiseExceptionIfNecessary();
                return ((WSCiclo)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetDisciplinaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// One WSDisciplina is expected at index 0.
        /// </summary>
        private object[] results;
        internal GetDisciplinaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Cast to WSDisciplina; if slot 0 held a WSDisciplina[] instead, this would throw
        /// InvalidCastException.
        /// </summary>
        public WSDisciplina Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSDisciplina)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetEscalaoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 carries one WSEscalao.
        /// </summary>
        private object[] results;
        internal GetEscalaoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Single WSEscalao; the list variants are GetAllEscalao and GetListaEscaloes.
        /// </summary>
        public WSEscalao Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSEscalao)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetHorarioCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds one WSHorario at index 0.
        /// </summary>
        private object[] results;
        internal GetHorarioCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the object unchanged; any field on WSHorario may still be null.
        /// </summary>
        public WSHorario Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSHorario)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetSalaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Index 0 is a single WSSala.
        /// </summary>
        private object[] results;
        internal GetSalaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Same return type as GetSalaByExternalIDCompletedEventArgs.Result, but the classes are
        /// distinct and not interchangeable.
        /// </summary>
        public WSSala Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSSala)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetSalaByExternalIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The values from the external-ID lookup, with the WSSala in slot 0.
        /// </summary>
        private object[] results;
        internal GetSalaByExternalIDCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// A null Result here means slot 0 was null; the getter does not tell that apart from other
        /// causes.
        /// </summary>
        public WSSala Result {
            get {
                // A lookup that failed on the service side surfaces here as
                // TargetInvocationException.
                this.RaiseExceptionIfNecessary();
                return ((WSSala)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetUtilizadorGrupoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 holds one WSUtilizadorGrupo.
        /// </summary>
        private object[] results;
        internal GetUtilizadorGrupoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Single-group result, unlike the two array-returning group classes above.
        /// </summary>
        public WSUtilizadorGrupo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSUtilizadorGrupo)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetTurmaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Index 0 carries the WSTurma.
        /// </summary>
        private object[] results;
        internal GetTurmaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the WSTurma as stored; the getter never checks its contents.
        /// </summary>
        public WSTurma Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSTurma)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetProdutoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// One WSProduto sits in slot 0.
        /// </summary>
        private object[] results;
        internal GetProdutoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// GetProduto, GetByCodigo, GetProdutoByCodigo, GetByExternalID and GetProdutoByExternalID
        /// args all return WSProduto, yet each is its own class.
        /// </summary>
        public WSProduto Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSProduto)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetByCodigoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Values from the GetByCodigo call; only slot 0 is used.
        /// </summary>
        private object[] results;
        internal GetByCodigoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns a WSProduto, or null if slot 0 is null.
        /// </summary>
        public WSProduto Result {
            get {
                // Error is checked before cancellation, so a failed call that was also cancelled
                // reports the error.
                this.RaiseExceptionIfNecessary();
                return ((WSProduto)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetProdutoByCodigoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 holds the WSProduto for this code-based lookup.
        /// </summary>
        private object[] results;
        internal GetProdutoByCodigoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Identical getter body to GetByCodigoCompletedEventArgs.Result; only the class differs.
        /// </summary>
        public WSProduto Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSProduto)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetByExternalIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The WSProduto found by external ID is expected at index 0.
        /// </summary>
        private object[] results;
        internal GetByExternalIDCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Cast throws InvalidCastException if slot 0 holds another type.
        /// </summary>
        public WSProduto Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSProduto)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetProdutoByExternalIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the returned values; slot 0 is a WSProduto.
        /// </summary>
        private object[] results;
        internal GetProdutoByExternalIDCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// A separate class from GetByExternalIDCompletedEventArgs, though both read a WSProduto
        /// from the same slot.
        /// </summary>
        public WSProduto Result {
            get {
                // Throws for failed or cancelled calls before any data is touched.
                this.RaiseExceptionIfNecessary();
                return ((WSProduto)(this.results[0]));
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetUtilizadorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// One WSUtilizador in slot 0.
        /// </summary>
        private object[] results;
        internal GetUtilizadorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns a single WSUtilizador; the array form is in GetAllUtilizadorCompletedEventArgs.
        /// </summary>
        public WSUtilizador Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSUtilizador)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetUtilizadorEstabelecimentoByExternalIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The WSUtilizador from the external-ID lookup is stored at index 0.
        /// </summary>
        private object[] results;
        internal GetUtilizadorEstabelecimentoByExternalIDCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Same return type as GetUtilizadorCompletedEventArgs.Result; the two classes still cannot
        /// stand in for each other.
        /// </summary>
        public WSUtilizador Result {
            get {
                // Cancellation raises InvalidOperationException here; Error, if set, takes
                // precedence.
                this.RaiseExceptionIfNecessary();
                return ((WSUtilizador)(this.results[0]));
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SetEscalaoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 holds a ResultOfBoolean, not a plain bool.
        /// </summary>
        private object[] results;
        internal SetEscalaoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the ResultOfBoolean object from the service; a null slot yields null, so check
        /// for null before reading its members.
        /// </summary>
        public ResultOfBoolean Result {
            get {
                // A transport or service failure throws here, separately from whatever the
                // ResultOfBoolean itself reports.
                this.RaiseExceptionIfNecessary();
                return ((ResultOfBoolean)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UtilizadorDefenirTurmasCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The values returned for this turma-assignment call, with the ResultOfBoolean at index 0.
        /// </summary>
        private object[] results;
        internal UtilizadorDefenirTurmasCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns ResultOfBoolean; the getter adds no interpretation of its contents.
        /// </summary>
        public ResultOfBoolean Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResultOfBoolean)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UtilizadorAdicionarTurmaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 carries the ResultOfBoolean for the add operation.
        /// </summary>
        private object[] results;
        internal UtilizadorAdicionarTurmaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Typed as ResultOfBoolean, like the other operations here that return that type.
        /// </summary>
        public ResultOfBoolean Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResultOfBoolean)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UtilizadorRemoverTurmaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the ResultOfBoolean for the remove operation at index 0.
        /// </summary>
        private object[] results;
        internal UtilizadorRemoverTurmaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Reading this after a cancelled call throws InvalidOperationException rather than
        /// returning null.
        /// </summary>
        public ResultOfBoolean Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResultOfBoolean)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetListaEscaloesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 is expected to be a WSEscalao array.
        /// </summary>
        private object[] results;
        internal GetListaEscaloesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Same element type as GetAllEscalaoCompletedEventArgs.Result; which list the service
        /// returns depends on the call, not on this class.
        /// </summary>
        public WSEscalao[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSEscalao[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAssiduidadeSalasFiltroTurmaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The filtered attendance query's WSAcessoSala array sits at index 0.
        /// </summary>
        private object[] results;
        internal GetAssiduidadeSalasFiltroTurmaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns WSAcessoSala[]; an empty array means the query returned no rows, a null means
        /// slot 0 was null.
        /// </summary>
        public WSAcessoSala[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSAcessoSala[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAssiduidadeSalasCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 holds the WSAcessoSala array for the unfiltered variant.
        /// </summary>
        private object[] results;
        internal GetAssiduidadeSalasCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Same return type as the filtered variant above, in a separate class.
        /// </summary>
        public WSAcessoSala[] Result {
            get {
                // Error and cancellation are checked here before the array is read.
                this.RaiseExceptionIfNecessary();
                return ((WSAcessoSala[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApagarHorarioCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// ResultOfBoolean for ApagarHorario at index 0.
        /// </summary>
        private object[] results;
        internal ApagarHorarioCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the service's ResultOfBoolean unchanged.
        /// </summary>
        public ResultOfBoolean Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResultOfBoolean)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApagarHorarioByListaUtilizadorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the returned values of the list-based delete, with ResultOfBoolean in slot 0.
        /// </summary>
        private object[] results;
        internal ApagarHorarioByListaUtilizadorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// A cast failure here means slot 0 was not a ResultOfBoolean.
        /// </summary>
        public ResultOfBoolean Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResultOfBoolean)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApagarHorarioByUtilizadorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 carries the ResultOfBoolean for the per-user delete.
        /// </summary>
        private object[] results;
        internal ApagarHorarioByUtilizadorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Each read re-runs the check and the cast; nothing is cached.
        /// </summary>
        public ResultOfBoolean Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResultOfBoolean)(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DesapagarHorarioCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// ResultOfBoolean for DesapagarHorario, stored at index 0.
        /// </summary>
        private object[] results;
        internal DesapagarHorarioCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returned as is; null passes through when slot 0 is null.
        /// </summary>
        public ResultOfBoolean Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResultOfBoolean)(this.results[0]));
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetDocumentosSubsidiadosByDatasCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 holds a WSDocumento array for the date-range query.
        /// </summary>
        private object[] results;
        internal GetDocumentosSubsidiadosByDatasCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns WSDocumento[]; GetDocumentosVendasByDatasCompletedEventArgs exposes the same
        /// element type in a separate class.
        /// </summary>
        public WSDocumento[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSDocumento[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetDocumentosVendasByDatasCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Index 0 carries the WSDocumento array for this query.
        /// </summary>
        private object[] results;
        internal GetDocumentosVendasByDatasCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Zero-length and null arrays both pass through the cast unchanged.
        /// </summary>
        public WSDocumento[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSDocumento[])(this.results[0]));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetFechoCaixaByDatasPostoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 holds a WSFechoCaixa array.
        /// </summary>
        private object[] results;
        internal GetFechoCaixaByDatasPostoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns WSFechoCaixa[] cast from slot 0; InvalidCastException if that slot holds another
        /// type.
        /// </summary>
        public WSFechoCaixa[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WSFechoCaixa[])(this.results[0]));
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetMovimentosCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the returned values; slot 0 is a WSMovimento array.
        /// </summary>
        private object[] results;
        internal GetMovimentosCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns WSMovimento[]; like every getter here it reads only index 0.
        /// </summary>
        public WSMovimento[] Result {
            get {
                // Throws TargetInvocationException or InvalidOperationException first, so a
                // WSMovimento array is only returned after a successful, uncancelled call.
                this.RaiseExceptionIfNecessary();
                return ((WSMovimento[])(this.results[0]));
            }
        }
    }
}
