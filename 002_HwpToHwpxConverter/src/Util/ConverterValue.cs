/*
 * Turns the integer result code from the conversion library into the Korean reason text written to
 * the log's reason column.
 */
namespace HwpToHwpxConverter.Util
{
	/// <summary>
	/// 변환 결과 상수 
	/// </summary>
	public static class ConverterValue
	{
		/// <summary>
		/// 변환 결과 문자열 나타내기
		/// </summary>
		/// <param name="result"> 변환 결과 </param>
		/// <returns></returns>
		public static string GetConvertResultString(int result)
		{
			string resultString = "";
			// Codes 11 and 12 share one text, as do 13 through 15. Any code not listed, such as 2,
			// 28 to 30, or anything above 33, returns an empty string.
			switch (result)
			{

				// Code 0 is the only success value, matching how the caller sets the success flag.
				case 0: resultString = "변환완료"; break;
				case 1: resultString = "알수없는 오류"; break;
				case 3: resultString = "파일 퍼미션 오류"; break;
				case 4: resultString = "파일 IO 오류"; break;
				case 5: resultString = "손상된 파일"; break;
				case 6: resultString = "파일을 찾을수 없음"; break;
				case 7: resultString = "열수 없거나 손상된 파일"; break;
				case 8: resultString = "파일 서명이 틀림"; break;
				case 9: resultString = "상위버전 문서 파일"; break;
				case 10: resultString = "상위버전의 암호화 기능을 사용한 문서"; break;
				case 11:
				case 12: resultString = "한글에서 에러로 정의"; break;
				case 13:
				case 14:
				case 15: resultString = "디지털 관련 문서"; break;
				case 16: resultString = "암호가 없음"; break;
				case 17: resultString = "암호가 틀림"; break;
				case 18: resultString = "읽기 암호가 없음"; break;
				case 19: resultString = "쓰기 암호가 없음"; break;
				case 20: resultString = "배포용 문서 암호가 틀림"; break;
				case 21: resultString = "HWPML 포멧을 지원하지 않음"; break;
				case 22: resultString = "암호문서를 지원하지 않음"; break;
				case 23: resultString = "배포용 문서를 지원하지 않음"; break;
				case 24: resultString = "지원하지 않는 입력 포멧"; break;
				case 25: resultString = "지원하지 않는 출력 포멧"; break;
				case 26: resultString = "저장 폴더 생성 실패"; break;
				case 27: resultString = "사용기한 만료"; break;
				case 31: resultString = "변환할 문서를 지정하지 않음"; break;
				case 32: resultString = "지원하지 않는 HWP 문서 버전"; break;
				case 33: resultString = "변환 대상이 동일한 경로"; break;
			}
			return resultString;
		}
	}
}
