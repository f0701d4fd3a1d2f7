/*
 * Defines the exception types raised by command code, each deriving from System.Exception and
 * handing its message to the base class. Two debug-mode types and OperationFailureException also
 * carry an integer code. OperationFailureException accepts that code either as a raw int or as a
 * Results value cast to int, so a catch block reads one numeric Result whichever constructor was
 * used.
 */
using System;

namespace TORVOTEC.Exceptions
{
   //Debug mode Exceptions//
   public class DebugModeException : Exception
   {
       // Exception used in Debug Mode that can be thrown
       private int DebugResult;
       
       /// <summary>
       /// Only the message goes to the base Exception; debugInfo is kept in the private DebugResult
       /// field.
       /// </summary>
       public DebugModeException(string sMessage, int debugInfo) : base(sMessage)
       {
            DebugResult = debugInfo;
       }
   }

   public class DebugModeUnsupportedEnumValue : Exception
   {
       // Exception used in Debug Mode that is thrown 
       // when there is a logical break in enum value
       
       private int DebugResult;

       /// <summary>
       /// Built the same way as DebugModeException: the message goes to the base, and the integer
       /// is held privately.
       /// </summary>
       public DebugModeUnsupportedEnumValue(string sMessage, int debugInfo) : base(sMessage)
       {
           
            DebugResult = debugInfo;
       }
   }

   //End debug mode exceptions//

   public class InvalidDataTypeException : Exception
   {
      public InvalidDataTypeException(string sMessage) : base(sMessage)
      {
      }

      public InvalidDataTypeException() : base()
      {
      }
   }

   public class InvalidIndexerException : Exception
   {
      public InvalidIndexerException(string sMessage) : base(sMessage)
      {
      }

      public InvalidIndexerException() : base()
      {
      }
   }

   public class InvalidRequestException : Exception
   {
      public InvalidRequestException(string sMessage) : base(sMessage)
      {
      }

      public InvalidRequestException() : base()
      {
      }
   }

   public class InvalidUsageException : Exception
   {
      public InvalidUsageException(string sMessage) : base(sMessage)
      {
      }

      public InvalidUsageException() : base()
      {
      }
   }

   public class OperationFailureException : Exception
   {
      /// <summary>
      /// Public field, set once by whichever constructor ran, so handlers read the code directly.
      /// </summary>
      public int Result;

      public OperationFailureException(string sMessage, int nResults) : base(sMessage)
      {
         Result = nResults;
      }

      public OperationFailureException(string sMessage, Results resResults) : base(sMessage)
      {
         // The cast keeps the member's numeric value, so a Results member declared as 3 gives
         // Result 3.
         Result = (int)resResults;
      }
   }

   public class UnimplementedFunctionException : Exception
   {
      public UnimplementedFunctionException(string sMessage) : base(sMessage)
      {
      }
   }

   public class WrongMarshalSizeException : Exception
   {
      public WrongMarshalSizeException(string sMessage) : base(sMessage)
      {
      }
   }
}
