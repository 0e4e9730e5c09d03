// Namespaces that files import but that hold none of the names they use.
namespace EmulatorFrontendWpf.Services { }
namespace EmulatorFrontendWpf.ZatsServices { }
namespace EmulatorFrontendWpf.Attributes { }
namespace EmulatorFrontendWpf.enums { }
namespace EmulatorFrontendWpf.Controls.Base { }
namespace EmulatorFrontendWpf.Controls.Metadata { }
namespace EmulatorFrontendWpf.Utils.CommonBindings { }
