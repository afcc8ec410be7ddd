using System.Xml.Serialization;


/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class UpgradeInfo {
    
    private string versionField;
    
    private string versionDescriptionField;
    
    private string updateTypeField;
    
    private string lastUpgradeTimeField;
    
    private UpgradeInfoConsts[] constsField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string VersionDescription {
        get {
            return this.versionDescriptionField;
        }
        set {
            this.versionDescriptionField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string UpdateType {
        get {
            return this.updateTypeField;
        }
        set {
            this.updateTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string LastUpgradeTime {
        get {
            return this.lastUpgradeTimeField;
        }
        set {
            this.lastUpgradeTimeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Consts", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public UpgradeInfoConsts[] Consts {
        get {
            return this.constsField;
        }
        set {
            this.constsField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class UpgradeInfoConsts {
    
    private string updateSiteUrlField;
    
    private string targetsField;
    
    private string dataCentersField;
    
    private string iISVersionsField;
    
    private string dotNetVersionsField;
    
    private string mandatoryField;
    
    private string specialConfigsField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string UpdateSiteUrl {
        get {
            return this.updateSiteUrlField;
        }
        set {
            this.updateSiteUrlField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Targets {
        get {
            return this.targetsField;
        }
        set {
            this.targetsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string DataCenters {
        get {
            return this.dataCentersField;
        }
        set {
            this.dataCentersField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string IISVersions {
        get {
            return this.iISVersionsField;
        }
        set {
            this.iISVersionsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string DotNetVersions {
        get {
            return this.dotNetVersionsField;
        }
        set {
            this.dotNetVersionsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Mandatory {
        get {
            return this.mandatoryField;
        }
        set {
            this.mandatoryField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string SpecialConfigs {
        get {
            return this.specialConfigsField;
        }
        set {
            this.specialConfigsField = value;
        }
    }
}
