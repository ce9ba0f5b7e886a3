#region Using directives

using System;
using System.Runtime.Serialization;

using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Exceptions.ApplicationModule;

#endregion


namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service.Exceptions
{
   #region Exceptions

   /// <summary>
   /// The base exception for all exceptions in the DatasetComparison module.
   /// </summary>
   [Serializable]
   public abstract class DatasetComparisonException : BaseServicesException
   {
      #region Constructors
      //---------------------------------------------------------------------

      /// <summary>
      /// Constructor.
      /// </summary>
      protected DatasetComparisonException()
      {
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      protected DatasetComparisonException(string message)
         : base(message)
      {
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      /// <param name="innerException">Underlying exception.</param>
      protected DatasetComparisonException(string message, Exception innerException)
         : base(message, innerException)
      {
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="classification">Exception classification.</param>
      protected DatasetComparisonException(ExceptionClassification classification)
         : base(classification)
      {
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="info">Serialization info.</param>
      /// <param name="context">Serialization context.</param>
      protected DatasetComparisonException(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="classification">Exception classification.</param>
      /// <param name="message">Error message.</param>
      protected DatasetComparisonException(ExceptionClassification classification, string message)
         : base(classification, message)
      {
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="classification">Exception classification.</param>
      /// <param name="message">Error message.</param>
      /// <param name="innerException">Underlying exception.</param>
      protected DatasetComparisonException(ExceptionClassification classification, string message, Exception innerException)
         : base(classification, message, innerException)
      {
      }
      #endregion
   }

   /// <summary>
   /// Exception thrown when the comparison process cannot be canceled.
   /// </summary>
   [Serializable]
   public class CannotCancelComparisonException : DatasetComparisonException
   {
   #region Constants
   //--------------------------------------------------------------------

      private const string ExceptionMessage = "The comparison process cannot be canceled.";
      /// <summary>
      /// Every exception in this module uses the Error classification; only the default message
      /// differs between types.
      /// </summary>
      private const ExceptionClassification ExceptionClass = ExceptionClassification.Error;
   #endregion

   #region Constructors
   //--------------------------------------------------------------------

      /// <summary>
      /// Constructor.
      /// </summary>
      public CannotCancelComparisonException() : base(ExceptionClass, ExceptionMessage) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="innerException">Underlying exception.</param>
      public CannotCancelComparisonException(Exception innerException) : base(ExceptionClass, ExceptionMessage, innerException) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      public CannotCancelComparisonException(string message) : base(ExceptionClass, message) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      /// <param name="innerException">Underlying exception.</param>
      public CannotCancelComparisonException(string message, Exception innerException) : base(ExceptionClass, message, innerException) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="info">Serialization info.</param>
      /// <param name="context">Serialization context.</param>
      protected CannotCancelComparisonException(SerializationInfo info, StreamingContext context) : base(info, context) {}
   #endregion
   }

   /// <summary>
   /// Exception thrown when the comparison process cannot be started.
   /// </summary>
   [Serializable]
   public class CannotStartComparisonException : DatasetComparisonException
   {
   #region Constants
   //--------------------------------------------------------------------

      private const string ExceptionMessage = "The comparison process cannot be started.";
      private const ExceptionClassification ExceptionClass = ExceptionClassification.Error;
   #endregion

   #region Constructors
   //--------------------------------------------------------------------

      /// <summary>
      /// Constructor.
      /// </summary>
      public CannotStartComparisonException() : base(ExceptionClass, ExceptionMessage) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="innerException">Underlying exception.</param>
      public CannotStartComparisonException(Exception innerException) : base(ExceptionClass, ExceptionMessage, innerException) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      public CannotStartComparisonException(string message) : base(ExceptionClass, message) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      /// <param name="innerException">Underlying exception.</param>
      public CannotStartComparisonException(string message, Exception innerException) : base(ExceptionClass, message, innerException) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="info">Serialization info.</param>
      /// <param name="context">Serialization context.</param>
      protected CannotStartComparisonException(SerializationInfo info, StreamingContext context) : base(info, context) {}
   #endregion
   }

   /// <summary>
   /// Exception thrown when the comparison process was canceled.
   /// </summary>
   [Serializable]
   public class ComparisonCanceledException : DatasetComparisonException
   {
   #region Constants
   //--------------------------------------------------------------------

      private const string ExceptionMessage = "The comparison process was canceled.";
      private const ExceptionClassification ExceptionClass = ExceptionClassification.Error;
   #endregion

   #region Constructors
   //--------------------------------------------------------------------

      /// <summary>
      /// Constructor.
      /// </summary>
      public ComparisonCanceledException() : base(ExceptionClass, ExceptionMessage) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="innerException">Underlying exception.</param>
      public ComparisonCanceledException(Exception innerException) : base(ExceptionClass, ExceptionMessage, innerException) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      public ComparisonCanceledException(string message) : base(ExceptionClass, message) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      /// <param name="innerException">Underlying exception.</param>
      public ComparisonCanceledException(string message, Exception innerException) : base(ExceptionClass, message, innerException) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="info">Serialization info.</param>
      /// <param name="context">Serialization context.</param>
      protected ComparisonCanceledException(SerializationInfo info, StreamingContext context) : base(info, context) {}
   #endregion
   }

   /// <summary>
   /// Exception thrown when the comparison process is finished with errors.
   /// </summary>
   [Serializable]
   public class ComparisonFailedException : DatasetComparisonException
   {
   #region Constants
   //--------------------------------------------------------------------

      private const string ExceptionMessage = "The comparison process is finished with errors.";
      private const ExceptionClassification ExceptionClass = ExceptionClassification.Error;
   #endregion

   #region Constructors
   //--------------------------------------------------------------------

      /// <summary>
      /// Constructor.
      /// </summary>
      public ComparisonFailedException() : base(ExceptionClass, ExceptionMessage) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="innerException">Underlying exception.</param>
      public ComparisonFailedException(Exception innerException) : base(ExceptionClass, ExceptionMessage, innerException) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      public ComparisonFailedException(string message) : base(ExceptionClass, message) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      /// <param name="innerException">Underlying exception.</param>
      public ComparisonFailedException(string message, Exception innerException) : base(ExceptionClass, message, innerException) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="info">Serialization info.</param>
      /// <param name="context">Serialization context.</param>
      protected ComparisonFailedException(SerializationInfo info, StreamingContext context) : base(info, context) {}
   #endregion
   }

   /// <summary>
   /// Exception thrown when an invalid comparison handle is found.
   /// </summary>
   [Serializable]
   public class InvalidComparisonHandleException : DatasetComparisonException
   {
   #region Constants
   //--------------------------------------------------------------------

      private const string ExceptionMessage = "An invalid comparison handle is found.";
      private const ExceptionClassification ExceptionClass = ExceptionClassification.Error;
   #endregion

   #region Constructors
   //--------------------------------------------------------------------

      /// <summary>
      /// Constructor.
      /// </summary>
      public InvalidComparisonHandleException() : base(ExceptionClass, ExceptionMessage) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="innerException">Underlying exception.</param>
      public InvalidComparisonHandleException(Exception innerException) : base(ExceptionClass, ExceptionMessage, innerException) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      public InvalidComparisonHandleException(string message) : base(ExceptionClass, message) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      /// <param name="innerException">Underlying exception.</param>
      public InvalidComparisonHandleException(string message, Exception innerException) : base(ExceptionClass, message, innerException) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="info">Serialization info.</param>
      /// <param name="context">Serialization context.</param>
      protected InvalidComparisonHandleException(SerializationInfo info, StreamingContext context) : base(info, context) {}
   #endregion
   }

   /// <summary>
   /// Exception thrown when the comparison parameters cannot be interpreted.
   /// </summary>
   [Serializable]
   public class InvalidComparisonParametersException : DatasetComparisonException
   {
   #region Constants
   //--------------------------------------------------------------------

      private const string ExceptionMessage = "The server cannot interpret specified comparison parameters.";
      private const ExceptionClassification ExceptionClass = ExceptionClassification.Error;
   #endregion

   #region Constructors
   //--------------------------------------------------------------------

      /// <summary>
      /// Constructor.
      /// </summary>
      public InvalidComparisonParametersException() : base(ExceptionClass, ExceptionMessage) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="innerException">Underlying exception.</param>
      public InvalidComparisonParametersException(Exception innerException) : base(ExceptionClass, ExceptionMessage, innerException) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      public InvalidComparisonParametersException(string message) : base(ExceptionClass, message) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">Error message.</param>
      /// <param name="innerException">Underlying exception.</param>
      public InvalidComparisonParametersException(string message, Exception innerException) : base(ExceptionClass, message, innerException) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="info">Serialization info.</param>
      /// <param name="context">Serialization context.</param>
      protected InvalidComparisonParametersException(SerializationInfo info, StreamingContext context) : base(info, context) {}
   #endregion
   }

   #endregion
}
