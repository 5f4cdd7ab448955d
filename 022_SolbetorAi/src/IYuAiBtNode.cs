/*
 * Declares a three-state result, a node contract that runs with elapsed time and can abort, and
 * root-node access.
 */
namespace Solbetor.Ai
{
    public enum YuAiBtResult
    {
        Running,
        Success,
        Failure
    }

    public interface IYuAiBtNode
    {
        bool IsRunning { get; }

        YuAiBtResult Run(float deltaTime);

        void Abort();
    }

    public interface IYuAiBtRootNode
    {
        IYuAiBtNode GetRootNode();
    }
}
