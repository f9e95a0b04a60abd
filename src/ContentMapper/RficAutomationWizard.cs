using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class RficAutomationWizard {
    private RficAutomationWizardInfo[] infoSetField;

    private RficAutomationWizardTestScenario[] testScenarioSetField;

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("Info", IsNullable = false)]
    public RficAutomationWizardInfo[] InfoSet {
        get {
            return this.infoSetField;
        }
        set {
            this.infoSetField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("TestScenario", IsNullable = false)]
    public RficAutomationWizardTestScenario[] TestScenarioSet {
        get {
            return this.testScenarioSetField;
        }
        set {
            this.testScenarioSetField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class RficAutomationWizardInfo {
    private string infoStringField;

    private string nameField;

    /// <remarks/>
    public string InfoString {
        get {
            return this.infoStringField;
        }
        set {
            this.infoStringField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class RficAutomationWizardTestScenario {
    private RficAutomationWizardTestScenarioStandard standardField;

    private RficAutomationWizardTestScenarioPlatform platformField;

    private RficAutomationWizardTestScenarioSequencer sequencerField;

    private string[] tsSearchDirsField;

    private string[] pathsField;

    private string helpField;

    private string nameField;

    private bool isLibField;

    private bool isLibFieldSpecified;

    /// <remarks/>
    public RficAutomationWizardTestScenarioStandard Standard {
        get {
            return this.standardField;
        }
        set {
            this.standardField = value;
        }
    }

    /// <remarks/>
    public RficAutomationWizardTestScenarioPlatform Platform {
        get {
            return this.platformField;
        }
        set {
            this.platformField = value;
        }
    }

    /// <remarks/>
    public RficAutomationWizardTestScenarioSequencer Sequencer {
        get {
            return this.sequencerField;
        }
        set {
            this.sequencerField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("TsSearchDir", IsNullable = false)]
    public string[] TsSearchDirs {
        get {
            return this.tsSearchDirsField;
        }
        set {
            this.tsSearchDirsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("Path", IsNullable = false)]
    public string[] Paths {
        get {
            return this.pathsField;
        }
        set {
            this.pathsField = value;
        }
    }

    /// <remarks/>
    public string help {
        get {
            return this.helpField;
        }
        set {
            this.helpField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool IsLib {
        get {
            return this.isLibField;
        }
        set {
            this.isLibField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IsLibSpecified {
        get {
            return this.isLibFieldSpecified;
        }
        set {
            this.isLibFieldSpecified = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public enum RficAutomationWizardTestScenarioPlatform {

    /// <remarks/>
    dotnet,

    /// <remarks/>
    labview,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public enum RficAutomationWizardTestScenarioSequencer {

    /// <remarks/>
    ts2019,

    /// <remarks/>
    none,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public enum RficAutomationWizardTestScenarioStandard {

    /// <remarks/>
    _5gnr,

    /// <remarks/>
    lte,

    /// <remarks/>
    wlan,

    /// <remarks/>
    specan,

    /// <remarks/>
    common,

    /// <remarks/>
    none,

    /// <remarks/>
    custom,
}
