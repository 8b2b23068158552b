/*
 * Holds compile-time settings for the converter: result labels, a date string, two column widths,
 * two version flags and conversion limits, plus the Korean message texts shown to the user.
 */
namespace HwpToHwpxConverter
{
    static class Constants
    {
        public const string ResultSuccess = "성공";
        public const string ResultFail = "실패";
        public const string EndDate = "2021/09/30";
        public const int HwpxPathColumnWidth = 242;
        public const int ResultColumnWidth = 47;
        public const bool IsDRMVersion = false;
        public const bool IsFreeVersion = true;
        /// <summary>
        /// ConvertCount and MaxConvertCount have their values, 3 and 30, written into
        /// LimitNumberOfConvertMsg and LimitConvertibleFilesMsg as plain text, so changing either
        /// constant means editing the matching message by hand.
        /// </summary>
        public const int ConvertCount = 3;
        public const int MaxConvertCount = 30;
    }

    static class Message
    {
        public const string ExpriationForTodayMsg = "오늘까지 프로그램을 사용할 수 있습니다.";
        public const string ExpiredMsg = "사용 기간이 만료되어 프로그램을 시작할 수 없습니다.";
        /// <summary>
        /// The count of 30 in this text is fixed and must be kept equal to MaxConvertCount.
        /// </summary>
        public const string LimitConvertibleFilesMsg = "일부 파일이 변환되지 않았습니다. 한 번에 최대 30개의 파일을 변환할 수 있습니다. 변환할 파일이 더 있는 경우 다시 시도하세요.";
        public const string LimitNumberOfConvertMsg = "변환 횟수 제한을 초과했습니다. 프로그램을 한 번 실행했을 때 최대 3회까지 변환할 수 있습니다.";
        public const string FailedToConvertFileMsg = "파일 저장에 실패했습니다.";
        public const string ChangeSavePathMsg = "변환 대상이 저장경로와 동일합니다.\n저장 경로를 변경해주세요.";
        public const string StartEncryptConvertMsg = "암호화된 문서 변환을 시작할까요?";
        public const string SuccessEncryptConvertMsg = "암호화된 문서 변환이 완료되었습니다.";
        public const string CancelEncryptConvertMsg = "암호화된 문서 변환을 취소했습니다.";
        public const string UnsupportedFileFormatMsg = "지원하지 않는 파일 형식입니다.";
        public const string FinishedAddingFilesMsg = "파일 추가가 완료되었습니다.";
        public const string StopAddingFilesMsg = "파일 추가를 중지하였습니다.";
    }

}
