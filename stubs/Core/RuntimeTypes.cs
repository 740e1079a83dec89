// Stand-in for the screen runtime's remaining types that this screen names: the runtime objects
// that it fetches but calls nothing on, and the transfer and flow values that it passes.
namespace Ramco.VW.RT.Web.Core {
    public interface IGlobalVariable {
    }

    public interface IScreenObjectLauncher {
    }

    public interface IReport {
    }

    public interface IAuthorizedInfo {
    }

    public enum TransferDirection {
        In
    }

    public enum FlowAttribute {
        None
    }
}
