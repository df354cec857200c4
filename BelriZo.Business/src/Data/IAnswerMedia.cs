/*
 * Describes a stored record holding raw media bytes for a question, with the list of expected
 * answers linked to it.
 */
using System;
using System.ComponentModel;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
    public interface IAnswerMedia : IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
    {
        Guid Id
        {
            get;
            set;
        }

        DateTimeOffset? RecordCreatedAt
        {
            get;
            set;
        }

        DateTimeOffset? RecordModifiedAt
        {
            get;
            set;
        }

        int RecordVersion
        {
            get;
            set;
        }

        byte[] MediaContent
        {
            get;
            set;
        } 
        
        /// <summary>
        /// Has only a getter: callers change this observable list in place rather than replacing
        /// it.
        /// </summary>
        IObservableList<IExpectedAnswer> ExpectedAnswers
        {
            get;
        }
        
        IQuestion Question
        {
            get;
            set;
        }

        /// <summary>
        /// Sets Question with SetOptions, which the plain property setter cannot pass.
        /// </summary>
        void SetQuestion(IQuestion value, SelviTia.Support.SetOptions options);
    }
}
