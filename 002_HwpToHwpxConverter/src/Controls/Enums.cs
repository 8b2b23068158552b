namespace HwpToHwpxConverter.Controls
{
    public enum DirType
    {
        None,
        ExeDir,
        AppDataDir
    }

    /// <summary>
    /// HelpUtil tests only for Success, so Cancel and Fail are both treated as "no online help".
    /// </summary>
    public enum EnableWebState
    {
        Fail = -1,
        Cancel = 0,
        Success = 1,
    };
}




namespace HwpToHwpxConverter.Define
{
    // HWP 필터에서 사용되는 에러 종류
    // 사용: ConversionResult
    public enum HwpFilterResult
    {
        /// <summary>
        /// Every member has an explicit number, so adding or reordering members does not shift
        /// existing codes.
        /// </summary>
        HNC_EXIT_SUCCESS = 0, // 성공

        // 기타
        HNC_EXIT_UNKNOWN = 1,  // 알 수 없는 알 수 없는 원인으로 실패.

        // 입력 에러
        HNC_EXIT_INVALID_ARGUMENT = 2, // 잘 못된 인수일 때.
        HNC_EXIT_NO_PERMISSION = 3,    // 파일에 대한 권한이 없을 때.
        HNC_EXIT_FILE_IO = 4,          // 파일 입/출력 오류.
        HNC_EXIT_FILE_INVALID = 5,     // 파일 구조에 이상이 있을 때.
        HNC_EXIT_FILE_NOT_FOUND = 6,   // 파일이 존재하지 않을 때.
        HNC_EXIT_FILE_OPEN_FAIL = 7,   // 파일을 여는데 실패.

        // 문서 타입 에러
        HNC_EXIT_WRONG_SIGNATURE = 8,          // 한글 문서에 대한 시그니처가 아닐 때.
        HNC_EXIT_HIGHER_VERSION = 9,           // 빌더 버전보다 높은 버전일 때.
        HNC_EXIT_HIGHER_VERSION_ENCRYPTION = 10,   // 빌더 버전보다 높은 버전의 암호화일 때.
        HNC_EXIT_DISTRIBUTION_AS_TEMPLATE = 11, // 배포용 템플릿 문서일 때.
        HNC_EXIT_DISTRIBUTION_AS_INSERT = 12,  // 배포용 문서일 때.
        HNC_EXIT_HAS_DIGITAL_SIGNATURE = 13,   // 디지털 서명이 되어있는 문서일 때.
        HNC_EXIT_DRM = 14,                     // DRM 문서일 때.
        HNC_EXIT_CERT_DRM = 15,                // 인증서기반 DRM 문서일 때.

        // 비밀번호 에러
        HNC_EXIT_NO_PASSWORD = 16,             // 비밀번호가 없는데 비밀번호가 필요할 때.
        HNC_EXIT_WRONG_PASSWORD = 17,          // 문서 암호화에 사용한 비밀번호가 틀렸을 때. 읽기 및 쓰기에 대한 비밀번호가 없는데 설정된 암호화일 때.
        HNC_EXIT_NO_READ_PASSWORD = 18,        // 읽기에 대한 비밀번호가 제공되지 않았을 때.
        HNC_EXIT_NO_WRITE_PASSWORD = 19,       // 쓰기에 대한 비밀번호가 제공되지 않았을 때.
        HNC_EXIT_WRONG_PASSWORD_DISTRIBUTE = 20,   // 배포용 문서 암호에 틀렸을 때.

        // 미지원 문서
        HNC_EXIT_HWPML_IS_NOT_SUPPORTED = 21,  // HWPML 미지원 시.
        HNC_EXIT_ENCRYPT_DOCUMENT_IS_NOT_SUPPORTED = 22,   // 암호화 문서 지원.
        HNC_EXIT_DISTRIBUTION_DOCUMENT_IS_NOT_SUPPORTED = 23,  // 배포용 문서 지원.

        // 입/출력 포맷 에러
        HNC_EXIT_UNSUPPORTED_INPUT_FORMAT = 24,    // 지원하지 않는 입력 포맷.
        HNC_EXIT_UNSUPPORTED_OUTPUT_FORMAT = 25,   // 지원하지 않는 출력 포맷.
        HNC_EXIT_FAIL_TO_CREATE_OUTPUT_DIR = 26,   // 출력 디렉토리 생성 실패.

        // Print SDK의 감사
        HNC_EXIT_HAS_EXPIRED = 27,              // 평가판 라이선스 만료됨
        HNC_EXIT_MAC_ADDRESS_NOT_ALLOWED = 28,  // 라이선스에 설정된 맥주소가 해당 사용자의 맥주소에 포함되지 않음
        /// <summary>
        /// 29 and 30 are separate codes even though they share the same description.
        /// </summary>
        HNC_EXIT_AMD_DETECT_HEAPSPRAY = 29,     // AMD avast에서 코드 실행을 hwpFilter에서 Heap Spray가 발생했다고 잘못 감지하여 출력하지 않도록 예외처리함
        HNC_EXIT_AMD_DETECT_BINARYCODE = 30,    // AMD avast에서 코드 실행을 hwpFilter에서 Heap Spray가 발생했다고 잘못 감지하여 출력하지 않도록 예외처리함

        HNC_EXIT_NO_INPUT_FILE = 31, // 입력하는 파일이 없을때 (배치파일에서 파일이 없이 변환 시도할 때)
        HNC_EXIT_UNSUPPERTED_HWP_DOC_VERSION = 32, // 지원하지 않는 hwp문서버전이 입력되었을 때.
        HNC_EXIT_SAME_FILE_PATH = 33,
    }

    /// <summary>
    /// Progress states for adding and converting files; each value is explicitly numbered.
    /// </summary>
    public enum ResultCode
    {
        RESULT_CODE_ADDING_FILE = 0,
        RESULT_CODE_END_ADDING_FILE = 1,
        RESULT_CODE_CONVERTING_FILE = 2,
        RESULT_CODE_STOP_CONVERTING_FILE = 3,
    }
}
