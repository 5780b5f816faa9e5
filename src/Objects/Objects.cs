/*
 * Holds plain objects for the recycle bin. Two classes each take one XML element and copy one
 * attribute's value into a string property. A missing attribute becomes an empty string rather
 * than null. The third class records the outcome of restoring one recycle-bin record.
 */
namespace LorvoZo.CRM2013.Plugin.RecycleBin.Objects
{
    #region Using System References
    using System;
    using System.Xml.Linq;
    #endregion

    #region Using Microsoft References
    using Microsoft.Xrm.Sdk;
    #endregion

    public class ExcludeEntity
    {
        #region Private Properties

        private string _entityLogicalName;

        #endregion


        public ExcludeEntity(XElement element)
        {
            // A null element throws NullReferenceException inside the initializer, because
            // Attribute is called on it.
            InitializeExcludeEntity(element);
        }

        #region Public Properties

        public string EntityLogicalName
        {
            get { return _entityLogicalName; }
            set { _entityLogicalName = value; }
        }

        #endregion

        #region Protected Methods

        protected void InitializeExcludeEntity(XElement element)
        {
            // XML attribute names are case-sensitive, so only the lowercase name matches; an
            // element without it yields String.Empty.
            EntityLogicalName = (element.Attribute("entitylogicalname") != null) ? element.Attribute("entitylogicalname").Value : String.Empty;
        }

        #endregion
    }

    public class ExcludeEntityAttribute
    {
        #region Private Properties

        private string _attributeLogicalName;

        #endregion

        public ExcludeEntityAttribute(XElement element)
        {
            InitializeExcludeEntityAttribute(element);
        }

        #region Public Properties

        public string AttributeLogicalName
        {
            get { return _attributeLogicalName; }
            set { _attributeLogicalName = value;}
        }

        #endregion

        #region Protected Methods

        protected void InitializeExcludeEntityAttribute(XElement element)
        {
            // Same rule as the entity variant: only the exact lowercase name is read.
            AttributeLogicalName = (element.Attribute("attributelogicalname") != null) ? element.Attribute("attributelogicalname").Value : String.Empty;
        }

        #endregion
    }

    /// <summary>
    /// All fields keep their defaults (empty Guid, null reference, false, null) until a caller sets
    /// them.
    /// </summary>
    public class RestoreEntity
    {
        #region Private Properties

        private Guid _recycleBinId;
        private EntityReference _entityReference;
        private bool _success;
        private string _message;
        /// <summary>
        /// This resolves to the data-contract Exception in this namespace, not System.Exception,
        /// because enclosing-namespace types win over using directives.
        /// </summary>
        private Exception _exception;

        #endregion

        #region Public Properties

        public Guid RecycleBinId
        {
            get { return _recycleBinId; }
            set { _recycleBinId = value; }
        }

        public EntityReference EntityReference
        {
            get {return _entityReference;}
            set{_entityReference = value;}
        }

        public bool Success
        {
            get { return _success; }
            set { _success = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public Exception Exception
        {
            get { return _exception; }
            set {_exception = value;}
        }

        #endregion
    }
}
