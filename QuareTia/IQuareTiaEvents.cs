/*
 * Declares one-way notifications about a job: start, finish, percent progress for the job and its
 * current file, and errors naming a file and error number.
 */
using System.ServiceModel;

namespace QuareTia
{
    [ServiceContract]
    public interface IQuareTiaEvents
    {
        [OperationContract(IsOneWay = true)]
        void NotifyJobStarted(string planID);

        [OperationContract(IsOneWay = true)]
        void NotifyJobFinished(string planID);

        [OperationContract(IsOneWay = true)]
        void NotifyJobStatus(string planID, short jobPercentDone, short filePercentDone, string file);

        [OperationContract(IsOneWay = true)]
        void NotifyJobError(string planID, string file, int errorno);
    }
}
